/*
 * Drives a vertical rune selection wheel. While the panel is shown, each frame it rebuilds the
 * rune list from the RunePageItem children of the choose panel and measures each rune's vertical
 * world distance to the center marker. The closest rune becomes the selection, and the name,
 * description and cost texts are rewritten when that selection changes. When no drag is in
 * progress, it eases the panel so the selected rune moves toward the center; StartDrag and EndDrap
 * toggle the flag that gates this. OnClickConsume pays the selected rune's cost through the
 * OnConsumeStarNotify event, then either creates the reward and marks the current altar used, or
 * shows a notice and pulses the star icon.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CheckRuneControl : MonoSingletonBase<CheckRuneControl> {    
    /*List需要序列化才能修改属性面板*/
    //记录当前符文列表
    public List<Rune> elementsList = new List<Rune>();
    //标记最小中心距离的符文
    int minEleNum;

    private bool IsShowRunePanel;


    //嘘出控制轮盘
    public GameObject choosePanelGameObject;
    public RectTransform choosePanel;
    public RectTransform[] elements;
    public RectTransform center;
    public Text InsName;
    public Text InsContent;
    public Text InsConsume;

    //各符文之间距离
    int distanceBetweenEles;
    float[] distanceToCenter;

    /// <summary>
    /// Starts at -1 so the first computed selection, including index 0, differs from it and fills
    /// the texts once.
    /// </summary>
    int lastminEleNum = -1;

    bool dragging;
    public float MoveToCenterSpeed =10;
    public GameObject star;
    Tweener tweener;

    /// <summary>
    /// Setting the flag also activates or deactivates this component's GameObject, so while it is
    /// hidden Update stops running and no selection work happens.
    /// </summary>
    public bool isShowRunePanel
    {
        get { return IsShowRunePanel; }
        set
        {
            IsShowRunePanel = value;
            PanelShowControl();

        }
    }

    void Start()
    {

        PanelShowControl();
        FillElementsList();
        //获取符文之间距离
        distanceBetweenEles = (int)Mathf.Abs(elements[1].anchoredPosition.y - elements[0].anchoredPosition.y);
    }

    void Update()
    {
        SetRuneControlUI();
    }
    private void SetInsShow()
    {
        InsName.text = elementsList[minEleNum].RuneName;
        InsContent.text = elementsList[minEleNum].Ins;
        // The cost shows with an X prefix; for example, Consume 3 displays X3.
        InsConsume.text = "X"+elementsList[minEleNum].Consume.ToString();
    }
    private void PanelShowControl()
    {
        gameObject.SetActive(IsShowRunePanel);

    }

    private void FillElementsList()
    {
        elementsList.Clear();
        RunePageItem[] runePageItem= choosePanelGameObject.GetComponentsInChildren<RunePageItem>();//获取子节点挂载
        Rune[] runeList= new Rune[runePageItem.Length];
        for (int i = 0; i < runePageItem.Length; i++)
        {
            runeList[i] = runePageItem[i].Rune;
            // Each Rune gets the RectTransform of the item it came from, so the distances below
            // use that item's on-screen position.
            runeList[i].RectTransform = runePageItem[i].transform as RectTransform;
            elementsList.Add(runeList[i]);
            
        }
    }
    private void SetRuneControlUI()
    {

        if (IsShowRunePanel)
        {

            /*判断中心线位置与每个符文的中心距离*/
            FillElementsList();//刷新列表
            // Only the vertical world-space gap counts; horizontal offset is ignored.
            for (int i = 0; i < elementsList.Count; i++)
            {
                elementsList[i].DistanceToCenter = Mathf.Abs(center.transform.position.y - elementsList[i].RectTransform.transform.position.y);//求中心距离的绝对值并赋值给每个Rune

            }
            // On ties the loop below keeps the last matching index; for example, distances 5, 2, 2
            // select index 2.
            float minDistance = Mathf.Min((from x in elementsList select x.DistanceToCenter).ToArray());//最小距离
            for (int i = 0; i < elementsList.Count; i++)
            {
                if (minDistance == elementsList[i].DistanceToCenter)
                {
                    minEleNum = i;
                }
            }
            
            // The text refreshes only when the selection changes.
            if (minEleNum!=lastminEleNum)
            {
                SetInsShow();
                lastminEleNum = minEleNum;
            }
            // Snapping only happens while the user is not dragging, so it doesn't pull against the
            // user's drag.
            if (!dragging)
            {
                EndDrapMove();

            }

        }
        
    }
    void EndDrapMove()
    {
        // Moves the whole choose panel by a fraction of the remaining gap each frame, so the
        // approach slows as the gap shrinks. For example, a gap of 40 units with speed 10 and
        // deltaTime 0.02 moves the panel 8 units.
        float n = elementsList[minEleNum].RectTransform.transform.position.y;
        float s = center.transform.position.y;
        float m = s - n;
        /*通过渐通过改变当前选择的组件的y坐标*/
        choosePanelGameObject.transform.position += new Vector3(0, m * Time.deltaTime * MoveToCenterSpeed, 0);
    }
    void LerpEleToCenter(int position)
    {
                // Each call covers a fraction Time.deltaTime × 20 of the way from the panel's
                // anchored y toward position.
                float n =Mathf.Lerp(choosePanel.anchoredPosition.y, position,Time.deltaTime * 20);//中心距离位置插值
                Vector2 currPanelPosition =new Vector2(choosePanel.anchoredPosition.x,n);//设置中心距离位置为目标位置
                choosePanel.anchoredPosition = currPanelPosition;//设置当前中心距离位置

    }

    public void StartDrag()
    {
        dragging = true;
    }
    public void EndDrap()
    {
        dragging = false;

    }
    public delegate bool ConsumeStarNotify(int starNum);
    public event ConsumeStarNotify OnConsumeStarNotify;
    /// <summary>
    /// Returns false when no handler is subscribed. With several handlers, the delegate call yields
    /// the last handler's result.
    /// </summary>
    public bool ConsumeStar(int starNum)
    {
        if (OnConsumeStarNotify != null)//调用UIScore的消费星星计分事件
        {
            return OnConsumeStarNotify(starNum);
        }
        return false;
    }
    public void OnClickConsume()
    {
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
        bool isCanPray = ConsumeStar(elementsList[minEleNum].Consume);//判断当前星星数量是否满足消费
        if (isCanPray)
        {
            //供奉Rune创建到RunePage
            GameManage.Instance.GetComponent<RewardManage>().CreateReward(elementsList[minEleNum].RewardType, elementsList[minEleNum].RuneID,1);
            GameManage.Instance.Altar_Curr.GetComponent<Altar>().SetUsedAltar();
        }
        else
        {
            SystemNotice.Instance.ShowSystemNotice("祈祷未得到反馈，信仰不足！");
            // A new pulse starts only when none is running, so repeated clicks don't stack tweens.
            // The pulse scales to 0.5 over 0.25 s for four yoyo loops, and the even loop count
            // returns the star to its starting scale.
            if (tweener == null || !tweener.IsPlaying())
            {
                tweener = star.transform.DOScale(Vector3.one * 0.5f, 0.25f).SetLoops(4, LoopType.Yoyo);
            }
        }
    }
}
