/*
 * Runs a spinning lottery over a fixed list of prize items. OnClickBegin charges Consume stars
 * through UIScoreShow and, if payment succeeds and no draw is running, starts BeginLottery.
 * BeginLottery picks the winning index by weight up front, then moves the highlight around the
 * items with a growing delay. The spin stops once the delay passes stopWaitTime and the highlight
 * reaches the winner. After a two-second pause the prize is created through RewardManage, the lock
 * is released and the page closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckManage : MonoBehaviour
{
    public GameObject luckPage;
    public GameObject luckItemGrid;
    [SerializeField]
    private List<GameObject> luckItemList;


    /// <summary>
    /// Prevents a second draw from starting while one is running; it is set in OnClickBegin and
    /// cleared only in CreateReward.
    /// </summary>
    private bool isLotterying = false;
    [SerializeField]
    private float waitTime = 0.05f;
    [SerializeField]
    private float stopWaitTime = 1f;
    [SerializeField]
    private float consume = 20;

    public float Consume
    {
        get { return consume; }
        set { consume = value; }
    }
    // Use this for initialization
    void Start ()
    {
        SetLuckPageActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public IEnumerator BeginLottery()
    {
        //权重随机
        List<float> weightList = new List<float>();
        for (int i = 0; i < luckItemList.Count; i++)
        {
            weightList.Add(luckItemList[i].GetComponent<LuckItem>().Luck.Weight);
        }
        int checkIndex = getWeightRandom(weightList);
        // Reset for each draw because the loop below keeps increasing it.
        waitTime = 0.05f;
        for (int i = 0; i < luckItemList.Count; i++)
        {
            // Yielding the nested coroutine waits for its waitTime delay before the loop
            // continues.
            yield return SetLuckItemChecked(i);
            // The winner stops the spin only once the delay has grown past stopWaitTime; before
            // that the highlight passes over it.
            if (waitTime > stopWaitTime)
            {
                if (i == checkIndex)
                {
                    break;
                }
            }
            // Setting i to -1 wraps to item 0 after the loop's increment, so the highlight keeps
            // cycling.
            if(i>= luckItemList.Count-1)
            {
                i = -1;
            }
            // The delay grows by a fraction of the frame time per step; with 0.016 s frames, each
            // step adds about 0.0032 s.
            waitTime += Time.deltaTime * 0.2f;
        }
        yield return new WaitForSeconds(2);

        CreateReward(checkIndex);
    }
    public IEnumerator SetLuckItemChecked(int index)
    {
        // Clears the item before index, wrapping to the last item when index is 0, so only one
        // highlight shows.
        int preIndex = 0;
        if (index == 0)
        {
            preIndex = luckItemList.Count - 1;
        }
        else
        {
            preIndex = index - 1;
        }
        luckItemList[preIndex].GetComponent<LuckItem>().SetChecked(false);
        luckItemList[index].GetComponent<LuckItem>().SetChecked(true);
        yield return new WaitForSeconds(waitTime);
    }
    private void CreateReward(int index)
    {
        Luck l = luckItemList[index].GetComponent<LuckItem>().Luck;
        GameManage.Instance.GetComponent<RewardManage>().CreateReward(l.RewardType, l.LuckId, l.LuckNum);
        isLotterying = false;
        SetLuckPageActive(false);
    }

    public void SetLuckPageActive(bool isActive)
    {
        luckPage.SetActive(isActive);
    }

    /// <summary>
    /// Builds cumulative [start, end) ranges from the weights and draws an integer in [0,
    /// total×10), divided back by 10. For weights 10 and 30 the ranges are [0,10) and [10,40), and a
    /// draw of 250 gives 25, which is index 1.
    /// </summary>
    private int getWeightRandom(List<float> weightList)
    {
        float[,] weightRand = new float[weightList.Count, 2];
        float totalWeight = 0;
        for (int i = 0; i < weightList.Count; i++)
        {
            weightRand[i, 0] = totalWeight;
            weightRand[i, 1] = weightRand[i, 0] + weightList[i];
            totalWeight += weightList[i];
        }
        //根据当前时间，初始化随机种子
        System.Random ran = new System.Random((int)Time.time);
        int randomNum = ran.Next((int)(totalWeight*10));
        for (int i = 0; i < weightRand.Length; i++)
        {
            if (randomNum/10f >= weightRand[i, 0] && randomNum/10f < weightRand[i, 1])
            {
                return i;
            }
        }
        return -1;
    }

    public void OnClickBegin()
    {
        if (!isLotterying)
        {
            // Stars are charged before the draw starts. The float cost is truncated to an int, so
            // 20.9 becomes 20.
            bool isEnough = UIScoreShow.Instance.OnConsumeStar((int)Consume);
            if (isEnough)
            {
                isLotterying = true;
                StartCoroutine(BeginLottery());
            }
        }
    }
    public void OnClickCloseBtn()
    {
        SetLuckPageActive(false);
    }
}
