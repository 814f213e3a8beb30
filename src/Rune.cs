/*
 * Serializable data for one rune: icon, id, reward type, name, description text and star cost,
 * each exposed through a plain get/set property. It also holds two runtime fields that
 * CheckRuneControl writes every frame. These are the RectTransform of the item showing the rune
 * and its last measured distance to the wheel center.
 */
using UnityEngine;

[System.Serializable]
public class Rune
{
    [SerializeField]
    private RectTransform rectTransform;
    /// <summary>
    /// Vertical world-space gap from the wheel center, overwritten every frame while the wheel is
    /// shown; the smallest value marks the selection.
    /// </summary>
    [SerializeField]
    private float distanceToCenter;
    [SerializeField]
    private Sprite icon;
    [SerializeField]
    private string runeID;
    [SerializeField]
    private RewardManage.RewardType rewardType;
    [SerializeField]
    private string runeName;
    [SerializeField]
    private string ins;
    /// <summary>
    /// Stars charged when the rune is offered; the wheel shows it as X followed by the number.
    /// </summary>
    [SerializeField]
    private int consume;


    public Sprite Icon
    {
        get { return icon; }
        set { icon = value; }
    }
    public string RuneID
    {
        get { return runeID; }
        set { runeID = value; }
    }

    public string RuneName
    {
        get { return runeName; }
        set { runeName = value; }
    }
    public string Ins
    {
        get { return ins; }
        set { ins = value; }
    }
    public int Consume
    {
        get { return consume; }
        set { consume = value; }
    }
    public RectTransform RectTransform
    {
        get { return rectTransform; }
        set { rectTransform = value; }
    }
    public float DistanceToCenter
    {
        get { return distanceToCenter; }
        set { distanceToCenter = value; }
    }
    public RewardManage.RewardType RewardType
    {
        get { return rewardType; }
        set { rewardType = value; }
    }
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
