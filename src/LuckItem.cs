/*
 * UI cell for one lottery prize. On Start it hides its highlight and shows the prize icon with a
 * label of the name followed by x and the quantity, such as x3. LuckManage toggles the highlight
 * through SetChecked as the selection cycles.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckItem : MonoBehaviour
{
    [SerializeField]
    public GameObject checkImgObj;
    [SerializeField]
    public GameObject itemImgObj;
    [SerializeField]
    public Text itemText;

    [SerializeField]
    private Luck luck;

    public Luck Luck
    {
        get { return luck; }
        set { luck = value; }
    }

    // Use this for initialization
    void Start ()
    {
        SetChecked(false);
        SetItemShow();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    private void SetItemShow()
    {
        // Luck must be assigned before Start, since the icon and text are read from it.
        itemImgObj.GetComponent<Image>().sprite = Luck.Icon;
        itemText.text = Luck.LuckName+"x"+ Luck.LuckNum;
    }

    public void SetChecked(bool isChecked)
    {
        checkImgObj.SetActive(isChecked);
    }
}
