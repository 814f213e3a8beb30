/*
 * Manages speech bubbles under speakDialogGrid, keyed by the object each bubble follows.
 * CreateSpeakDialog destroys any existing bubble for the same target before instantiating a new
 * one from the game's template and configuring it. RemoveSpeakDialog destroys a target's bubble,
 * and FindSpeakDialog does a linear search over the grid's children.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeakDialogManage : MonoBehaviour
{
    public GameObject speakDialogGrid;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    public void CreateSpeakDialog( GameObject followObj,List<string> speakDialogs, bool isRepeat)
    {
        GameObject finObj = FindSpeakDialog(followObj);
        if (finObj!=null)
        {
            Destroy(finObj);
        }
        GameObject speakDialogTemp = GameManage.Instance.speakDialogTemp;
        // The bubble is spawned at the origin and moves to its target on its own first Update.
        GameObject speakDialogObj=Instantiate( speakDialogTemp, Vector3.zero, Quaternion.identity, speakDialogGrid.transform);
        speakDialogObj.GetComponent<SpeakDialog>().followObj = followObj;
        speakDialogObj.GetComponent<SpeakDialog>().SpeakDialogs= speakDialogs;
        speakDialogObj.GetComponent<SpeakDialog>().IsRepeat = isRepeat;
    }
    public void RemoveSpeakDialog(GameObject followObj)
    {
        GameObject finObj = FindSpeakDialog(followObj);
        if (finObj != null)
        {
            Destroy(finObj);
        }
    }
    public GameObject FindSpeakDialog(GameObject followObj)
    {
        foreach (Transform child in speakDialogGrid.transform)
        {
            // Every child of the grid must carry a SpeakDialog, since the lookup reads it without
            // a check; the first match wins.
            if (child.gameObject.GetComponent<SpeakDialog>().followObj == followObj)
            {
                return child.gameObject;
            }
        }
        return null;
    }
}
