/*
 * Speech bubble that shows each line of SpeakDialogs in turn, holding each one for SpeakInterval
 * seconds. Every frame it follows followObj, staying 0.4 units above it. Without repeat, after the
 * last line it fades its Image to clear and destroys itself over destoryTime; with repeat, it
 * loops forever. SpeakDialogManage sets the follow target, lines and repeat flag right after
 * instantiating it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SpeakDialog : MonoBehaviour
{
    public GameObject followObj;
    [SerializeField]
    private Text speakText;
    [SerializeField]
    private List<string> speakDialogs;
    [SerializeField]
    private bool isRepeat = false;

    private float destoryTime = 2f;
    private float flowOutTime = 2f;
    [SerializeField]
    private float speakInterval = 4f;

    public float DestoryTime
    {
        get { return destoryTime; }
        set { destoryTime = value; }
    }
    public float FlowOutTime
    {
        get { return flowOutTime; }
        set { flowOutTime = value; }
    }
    public float SpeakInterval
    {
        get { return speakInterval; }
        set { speakInterval = value; }
    }
    public List<string> SpeakDialogs
    {
        get { return speakDialogs; }
        set { speakDialogs = value; }
    }
    public bool IsRepeat
    {
        get { return isRepeat; }
        set { isRepeat = value; }
    }
    // Use this for initialization
    void Start ()
    {
        // Start runs after the creator's assignments, so the coroutine sees the lines and repeat
        // flag set by SpeakDialogManage.
        StartCoroutine(SetSpeak());
    }
	
	// Update is called once per frame
	void Update ()
    {
        FollowTargetTrans();


    }
    private void FollowTargetTrans()
    {
        if (followObj != null)
        {
            // When followObj is null or destroyed, the bubble stays where it last was.
            transform.position = followObj.transform.position + new Vector3 (0,0.4f,0);
        }
    }
    IEnumerator SetSpeak()
    {
        for (int i = 0; i < SpeakDialogs.Count; i++)
        {
            speakText.text = SpeakDialogs[i];
            yield return new WaitForSeconds(SpeakInterval);
            // After the last line, i = -1 wraps back to the first line on the loop increment.
            if (i == SpeakDialogs.Count-1 && IsRepeat)
            {
                i = -1;
            }
        }

        GetComponent<Image>().DOColor(Color.clear, destoryTime);
        // Destruction is delayed by the same time as the fade, so the fade completes first.
        Destroy(gameObject, destoryTime);
    }
}
