/*
 * Detail panel for the level picked on the map. BattleItem.OnClickIcon opens it and calls
 * ShowPlaceInfo, which stores the level and its icon and fills in the name, description, lock
 * state, unlock condition and completion count. If the icon is unlocked, the start button stores
 * the scene index and level id in PlayerPrefs and loads build index 2.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PlaceInfoManage : MonoSingletonBase<PlaceInfoManage>
{
    public GameObject placeInfoObj;
    public Text placeNameText;
    public Text placeInfoText;
    public Text lockText;
    public Text completeText;
    public GameObject battleBtnObj;
    public GameObject IconGridObj;

    [SerializeField]
    private Battle battle;
    private bool isShowPanel;

    private GameObject battleItem;

    /// <summary>
    /// Setting the property shows or hides the panel object at once.
    /// </summary>
    public bool IsShowPanel { get => isShowPanel; set { isShowPanel = value; PanelShowControl(); } }

    // Start is called before the first frame update
    void Start()
    {
        PanelShowControl();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void PanelShowControl()
    {
        placeInfoObj.SetActive(IsShowPanel);
    }

    public void OnClickBeginBattle()
    {
        // battleItem is set only by ShowPlaceInfo, so an icon must have been clicked before this
        // runs.
        if (!battleItem.GetComponent<BattleItem>().IsLock)
        {
            PlayerPrefs.SetInt("level", battle.LoadSceneIndex);
            PlayerPrefs.SetString("battleId", battle.BattleId);
            SoundManage.Instance.SaveSoundPrefs();
            SceneManager.LoadScene(2);
        }
    }

    private void SetPlaceInfoShow()
    {
        placeNameText.text = battle.BattleName;
        placeInfoText.text = battle.BattleInfo;

        BattleItem item=battleItem.GetComponent<BattleItem>();
        string lockStr=string.Empty;
        if (item.IsLock)
        {
            lockStr = "被锁定";
        }
        else
        {
            lockStr = "已解锁";
        }
        if (item.Battle.BattleLockType == Battle.BattleLockTypeEnum.LockNeedStar)
        {
            // For LockNeedStar, LockTypeStr is shown as the medal count needed, so "5" reads as
            // five medals.
            lockStr += "  解锁条件：\n 需要收集"+int.Parse( item.Battle.LockTypeStr) +"个奖章";
        }
        else if (item.Battle.BattleLockType == Battle.BattleLockTypeEnum.LockNeedCompleteBat)
        {
            lockStr += "  解锁条件：\n 需要完成关卡:"+item.Battle.PreBattleName;
        }
        else if (item.Battle.BattleLockType == Battle.BattleLockTypeEnum.NoLock)
        {
            lockStr += "  默认开启";
        }
        lockText.text = lockStr;

        // Field 4 of the level's row is the completion count, and an empty field shows as 0.
        completeText.text = "完成关卡次数：" +int.Parse( item.BattleInfos[4] ==string.Empty?"0": item.BattleInfos[4]);

        if (battleItem.GetComponent<BattleItem>().IsLock)
        {
            // A locked level greys the start button to half alpha, and OnClickBeginBattle ignores
            // the click.
            battleBtnObj.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,0.5f);
        }
        else
        {
            battleBtnObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    public void ShowPlaceInfo(Battle _battle,GameObject _battleItem)
    {
        battleItem = _battleItem;
        battle = _battle;
        SetPlaceInfoShow();
    }

    public void OnClickCloseTab()
    {
        IsShowPanel = false;
    }
}
