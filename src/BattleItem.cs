/*
 * Map icon for a single level: on Start it reads the level's row from MapSceneSqlControl, decides
 * whether the level is locked and paints the name, tint and lock icon to match. A click opens the
 * PlaceInfoManage and BattleHonorInfo panels for this level and shakes the icon if it is locked.
 * PlaceInfoManage later reads IsLock and BattleInfos, which hold values only after Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleItem : MonoBehaviour
{
    public GameObject battleObj;
    public GameObject lockIconObj;
    public Text battleNameText;

    [SerializeField]
    private Battle battle;

    private string[] battleInfos;
    private bool isLock;

    public Battle Battle { get => battle; set => battle = value; }
    public bool IsLock { get => isLock; set => isLock = value; }
    public string[] BattleInfos { get => battleInfos; set => battleInfos = value; }

    // Start is called before the first frame update
    void Start()
    {
        SetBattleShow();
        InitBattleData();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitBattleData()
    {
    }
    private void SetBattleShow()
    {
        // Field 4 of the row is used as the completion count, and an empty field counts as zero.
        BattleInfos = MapSceneSqlControl.Instance.GetBattleInfoData(battle.BattleId,battle. BattleName);
        // A completed level is unlocked here, whatever its lock rule.
        if (System.Convert.ToInt32(BattleInfos[4]==string.Empty?"0": BattleInfos[4]) > 0)
        {
            SetLockShow(false, false);
        }
        else if (battle.BattleLockType == Battle.BattleLockTypeEnum.NoLock)
        {
            SetLockShow(false,false);
        }
        else if (battle.BattleLockType == Battle.BattleLockTypeEnum.LockNeedStar)
        {
            // LockTypeStr is the medal count required: with "5", a total of 5 or more unlocks and
            // 4 stays locked; an empty string stays locked.
            if (battle.LockTypeStr!=string.Empty&&BattleHonorInfo.Instance.AllHonorNum >= System.Convert.ToInt32(battle.LockTypeStr))
            {
                SetLockShow(false, false);
            }
            else
            {
                SetLockShow(true, false);
            }
            
        }
        else if (battle.BattleLockType == Battle.BattleLockTypeEnum.LockNeedCompleteBat)
        {
            // LockTypeStr is the earlier level's id here; this level unlocks once that level's
            // field 4 count is above zero.
            var info = MapSceneSqlControl.Instance.GetBattleInfoData(battle.LockTypeStr, battle.PreBattleName);
            if (System.Convert.ToInt32(info[4] == string.Empty ? "0" : info[4]) > 0)
            {
                SetLockShow(false, false);
            }
            else
            {
                SetLockShow(true, false);
            }
        }

    }

    /// <summary>
    /// Stores the lock state and paints it: locked shows a fixed text and a dark tint, unlocked
    /// shows the level name at full color. The lock icon keeps its RGB and only its alpha changes,
    /// 1 when locked and 0 when unlocked, faded over one second by DOTween when isTween is true,
    /// otherwise set at once.
    /// </summary>
    private void SetLockShow(bool _isLock,bool isTween)
    {
        IsLock = _isLock;
        if (isLock)
        {
            battleNameText.text = "被锁定";
            battleObj.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            battleNameText.text = this.Battle.BattleName;
            battleObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        Color v= new Color(lockIconObj.GetComponent<Image>().color.r, lockIconObj.GetComponent<Image>().color.g, lockIconObj.GetComponent<Image>().color.b, (isLock?1:0));
        if (isTween)
        {
            lockIconObj.GetComponent<Image>().DOColor(v, 1.0f);
        }
        else
        {
            lockIconObj.GetComponent<Image>().color = v;
        }
    }

    public void OnClickIcon()
    {
        // ShowPlaceInfo reads IsLock and BattleInfos from this item, both set in Start.
        MapSceneManage.Instance.GetComponent<PlaceInfoManage>().IsShowPanel = true;
        MapSceneManage.Instance.GetComponent<PlaceInfoManage>().ShowPlaceInfo(battle, this.gameObject);
        BattleHonorInfo.Instance.SetBattleHonor(battle.BattleId, battle.BattleName, this.transform.position);
        if (IsLock)
        {
            MapCamera.Instance.ShakeSomething(this.gameObject, 0.1f, 0.5f);
        }
    }
}
