/*
 * Singleton panel that shows a level's three honor counters above its map icon. SetBattleHonor
 * moves and shows the panel, copies fields 1 to 3 of the level's database row into HonorValues and
 * repaints each slot; assigning a whole new HonorValues array repaints as well. AllHonorNum is
 * loaded in Awake, ahead of the Start calls in which BattleItem compares it with star
 * requirements.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleHonorInfo : MonoSingletonBase<BattleHonorInfo>
{
    public GameObject battleHonorPanelObj;
    public GameObject[] honorObjs;

    /// <summary>
    /// 荣誉组成，-1没显示，0未获得，1获得  三者数组
    /// </summary>
    public int[] honorValues;

    /// <summary>
    /// Total medal count across levels, which BattleItem checks to unlock LockNeedStar levels.
    /// </summary>
    private int allHonorNum;
    public int[] HonorValues { get => honorValues;
        set {
            honorValues = value;
            ShowBattleHonor();
        }
    }

    private string battleID;
    private bool isShowPanel;

    public bool IsShowPanel {
        get => isShowPanel;
        set {
            isShowPanel = value;
            battleHonorPanelObj.SetActive(isShowPanel);
            }
        }
    public int AllHonorNum { get => allHonorNum; set => allHonorNum = value; }

    // Start is called before the first frame update
    void Awake()
    {
        AllHonorNum = MapSceneSqlControl.Instance.GetBattleStarsNum();
    }
    void Start()
    {
        IsShowPanel = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void ShowBattleHonor()
    {
        // Slots pair by index with honorObjs, so honorObjs needs at least as many entries as
        // HonorValues; any index past 2 gets an empty label.
        for (int i = 0; i < HonorValues.Length; i++)
        {
            string s=string.Empty;
            if (i == 0)
            {
                s = "全歼";
            }
            else if (i == 1)
            {
                s = "和平";
            }
            else if (i == 2)
            {
                s = "无伤";
            }
            // A positive count turns the slot yellow and adds the count on a second line; zero or
            // a negative value gives a gray slot with the label alone.
            if (HonorValues[i] > 0)
            {
                honorObjs[i].GetComponent<Image>().color = Color.yellow;
                honorObjs[i].GetComponentInChildren<Text>().text = s + "\nx" + HonorValues[i];
            }
            else
            {
                honorObjs[i].GetComponent<Image>().color = Color.gray;
                honorObjs[i].GetComponentInChildren<Text>().text = s;
            }
        }
    }

    public void SetBattleHonor(string _battleID,string _battleName,Vector3 createPos)
    {
        IsShowPanel = true;
        // Places the panel 0.3 units above the clicked icon.
        battleHonorPanelObj.transform.position = createPos + new Vector3(0, 0.3f, 0);
        battleID = _battleID;
        var val = MapSceneSqlControl.Instance.GetBattleInfoData(battleID,_battleName);
        // Values are copied only when HonorValues has exactly three slots and the row has at least
        // four fields; otherwise the old values are redrawn. Field 0 is skipped, so a row whose
        // fields 1 to 3 are "2", "0", "1" gives HonorValues [2, 0, 1].
        if (HonorValues.Length==3 && val.Length>=4)
        {
            for (int i = 0; i < HonorValues.Length; i++)
            {
                HonorValues[i] = System.Convert.ToInt32(val[i+1]);
            }
        }
        ShowBattleHonor();
    }
}
