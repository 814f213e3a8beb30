using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grid item holding a Rune. CheckRuneControl reads the Rune from these items.
/// </summary>
public class RunePageItem : MonoBehaviour
{    
    [SerializeField]
    private Rune rune;

    public Rune Rune
    {
        get { return rune; }
        set { rune = value; }
    }
    // Use this for initialization
    void Start ()
    {
        SetRunePage();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}   

    /// <summary>
    /// Needs a CircleImage component and a Rune assigned before Start.
    /// </summary>
    private void SetRunePage()
    {

        //更换显示符文图标
        gameObject.GetComponent<CircleImage>().sprite = Rune.Icon;
    }
}
