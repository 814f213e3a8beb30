/*
 * Shows one achievement row: a count with a verb chosen by honorShowType, plus a row of stars lit
 * by thresholds. Setting IsShow turns the panel on or off and refreshes it when shown. Setting Num
 * refreshes the text and stars even while the panel is hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HonorShowItem : MonoBehaviour
{
    public enum HonorShowTypeEnum
    {
        EnemyShow,
        CollectShow,
        NPCShow
    }
    [SerializeField]
    private HonorShowTypeEnum honorShowType;
    public GameObject showPanelObj;
    public Text showText;
    public GameObject[] starObjs;
    public int[] getStarNums;
    [SerializeField]
    private string honorName;
    /// <summary>
    /// Written only through the Num property, so the text and stars stay in step with it.
    /// </summary>
    private int num;
    private bool isShow;

    #region 属性
    public string HonorName
    {
        get
        {
            return honorName;
        }
        set
        {
            honorName = value;
        }
    }

    public bool IsShow
    {
        get
        {
            return isShow;
        }
        set
        {
            isShow = value;
            showPanelObj.SetActive(IsShow);
            if (IsShow)
            {
                SetShow();
            }
        }
    }


    public int Num
    {
        get
        {
            return num;
        }

        set
        {
            num = value;
            SetShow();
        }
    }
    #endregion

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    #region 方法
    /// <summary>
    /// 设置展示
    /// </summary>
    private void SetShow()
    {
        switch (honorShowType)
        {
            case HonorShowTypeEnum.EnemyShow:
                showText.text = "击杀x" + Num.ToString();
                break;
            case HonorShowTypeEnum.CollectShow:
                showText.text = "收集x" + Num.ToString();
                break;
            case HonorShowTypeEnum.NPCShow:
                showText.text = "完成x" + Num.ToString();
                break;
            default:
                break;
        }
        // getStarNums[i] is the count needed to light starObjs[i], so starObjs needs at least as
        // many entries as getStarNums. Example: thresholds {5, 10, 20} with Num 12 turn the first
        // two stars yellow and the third white. Every refresh recolours every star, so a lower Num
        // dims stars again.
        for (int i = 0; i < getStarNums.Length; i++)
        {
            if (Num >= getStarNums[i])
            {
                starObjs[i].GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                starObjs[i].GetComponent<Image>().color = Color.white;
            }
        }
    }

    #endregion
}
