/*
 * AddRune looks a rune id up in the game's rune book. If it is found, the rune is written into the
 * shared item template and a copy is instantiated under the grid; unknown ids do nothing.
 */
using UnityEngine;


public class RuneManage : MonoBehaviour
{
    public GameObject runeItemGrid;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}    

    public void AddRune(string runeID)
    {
        Rune rune= GameManage.Instance.runeBook.Find(x => x.RuneID == runeID);
        if (rune!=null)
        {
            GameObject runeItemTemp = GameManage.Instance.runeItemTemp;
            // The template itself is changed before cloning, so it keeps the last rune assigned.
            runeItemTemp.GetComponent<RunePageItem>().Rune = rune;
            Instantiate(runeItemTemp, runeItemGrid.transform);
        }
        else
        {
            return;
        }

    }
}
