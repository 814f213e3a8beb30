/*
 * Serializable data record for one lottery prize: icon, id, reward type, display name,
 * description, quantity and draw weight, each exposed through a plain get/set property. The
 * defaults give a quantity of 1 and a weight of 12.5. LuckManage reads the weight for the draw and
 * the type, id and quantity to create the reward.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Luck
{
    [SerializeField]
    private Sprite icon;
    [SerializeField]
    private string luckId;
    [SerializeField]
    private RewardManage.RewardType rewardType;
    [SerializeField]
    private string luckName;
    [SerializeField]
    private string luckInfo;
    [SerializeField]
    private int luckNum = 1;
    /// <summary>
    /// Weights are relative; each item's share is its weight against the sum of all items' weights.
    /// </summary>
    [SerializeField]
    private float weight = 12.5f;

    public Sprite Icon
    {
        get { return icon; }
        set { icon = value; }
    }
    public string LuckId
    {
        get { return luckId; }
        set { luckId = value; }
    }
    public string LuckName
    {
        get { return luckName; }
        set { luckName = value; }
    }
    public string LuckInfo
    {
        get { return luckInfo; }
        set { luckInfo = value; }
    } 
    public int LuckNum
    {
        get { return luckNum; }
        set { luckNum = value; }
    }
    public float Weight
    {
        get { return weight; }
        set { weight = value; }
    }
    public RewardManage.RewardType RewardType
    {
        get { return rewardType; }
        set { rewardType = value; }
    }
}
