/*
 * Serializable data record for one map level, set in the Unity inspector and read by the map UI to
 * label the level, pick the scene to load and decide whether the level starts locked.
 */
using UnityEngine;

[System.Serializable]
public class Battle 
{
    /// <summary>
    /// The unlock rule: LockNeedStar reads LockTypeStr as a medal count, while LockNeedCompleteBat
    /// reads LockTypeStr as the earlier level's id and PreBattleName as its name.
    /// </summary>
    public enum BattleLockTypeEnum
    {
        NoLock,
        LockNeedStar,
        LockNeedCompleteBat,
    }

    [SerializeField]
    private string battleId;
    [SerializeField]
    private string battleName;
    [SerializeField]
    private string battleInfo;
    [SerializeField]
    private Sprite[] icons;
    [SerializeField]
    private int loadSceneIndex;

    [SerializeField]
    private BattleLockTypeEnum battleLockType;

    /// <summary>
    /// Parameter of the lock rule; an empty value under LockNeedStar keeps the level locked.
    /// </summary>
    [SerializeField]
    private string lockTypeStr;

    [SerializeField]
    private string preBattleName;




    public string BattleName { get => battleName; set => battleName = value; }
    public string BattleInfo { get => battleInfo; set => battleInfo = value; }
    public Sprite[] Icons { get => icons; set => icons = value; }
    public int LoadSceneIndex { get => loadSceneIndex; set => loadSceneIndex = value; }
    public string BattleId { get => battleId; set => battleId = value; }
    public BattleLockTypeEnum BattleLockType { get => battleLockType; set => battleLockType = value; }
    public string LockTypeStr { get => lockTypeStr; set => lockTypeStr = value; }
    public string PreBattleName { get => preBattleName; set => preBattleName = value; }
}
