/*
 * Spawns drops and picks them by chance. CreateDrop converts a value into star pickups, and
 * CreateDropItem builds one named pickup from the drop book. The two weighted pickers and the
 * per-entry roller choose which names to spawn, and RewardDrop applies a picked-up Drop through
 * RewardManage. Spawned pickups can be scattered by a DOTween move toward a random point 0.4 units
 * away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DropManage : MonoSingletonBase<DropManage>
{
    private void Start()
    {
    }
    private void Update()
    {
    }
    /// <summary>
    /// 创建掉落
    /// </summary>
    public void CreateDrop(int dropValue, Transform targetTrans)
    {
        GameObject[] Stars = GameManage.Instance.Stars;
        // Splits the value greedily from the last star kind down, each kind worth the int value of
        // its startype. With values 1, 5 and 10 and a dropValue of 27, this gives 2 tens, 1 five
        // and 2 ones. Whatever remains after index 0 produces no star.
        int[] countStarValues = new int[Stars.Length];
        int[] starsNums = new int[Stars.Length];
        //计量星星数量
        for (int i = starsNums.Length - 1; i >= 0; i--)
        {
            countStarValues[i] = (int)Stars[i].GetComponent<StarManage>().startype;
            starsNums[i] = dropValue / countStarValues[i];
            dropValue = dropValue % countStarValues[i];
        }
        //生成星星
        System.Random rn = new System.Random(Guid.NewGuid().GetHashCode());
        float rad = rn.Next(360);
        for (int i = 0; i < starsNums.Length; i++)
        {
            for (int j = 0; j < starsNums[i]; j++)
            {
                var createStar = GameObject.Instantiate(Stars[i], targetTrans.position, Quaternion.identity, GameObject.Find("Stars").transform);

                // Each star gets its own angle in whole degrees, 0 to 359, and slides 0.4 units
                // out over half a second.
                rad = rn.Next(360);
                float cosValue = 0.4f * Mathf.Cos(rad * Mathf.Deg2Rad);
                float sinValue = 0.4f * Mathf.Sin(rad * Mathf.Deg2Rad);

                Vector3 moveValue = targetTrans.position + new Vector3(cosValue, sinValue, 0);

                createStar.transform.DOMove(moveValue, 0.5f);


            }
        }

    }

    /// <summary>
    /// 创建掉落物
    /// </summary>
    /// <param name="dropName">掉落物名</param>
    /// <param name="createPos">生成位置</param>
    /// <param name="isMove">是否散开移动</param>
    public void CreateDropItem(string dropName, Vector3 createPos, bool isMove)
    {
        // Unknown names, or a missing template, spawn nothing.
        var drop = GameManage.Instance.dropBook.Find(x => x.DropName == dropName);

        if (drop != null)
        {
            var dropTemp = GameManage.Instance.dropItemTemp;
            if (dropTemp != null)
            {
                var createObj = GameObject.Instantiate(dropTemp, createPos, Quaternion.identity, GameObject.Find("Items").transform);
                createObj.GetComponent<DropItem>().Drop = drop;
                if (isMove)
                {
                    System.Random rn = new System.Random(Guid.NewGuid().GetHashCode());

                    float rad = rn.Next(360);
                    float cosValue = 0.4f * Mathf.Cos(rad * Mathf.Deg2Rad);
                    float sinValue = 0.4f * Mathf.Sin(rad * Mathf.Deg2Rad);
                    Vector3 moveValue = createPos + new Vector3(cosValue, sinValue, 0);
                    createObj.transform.DOMove(moveValue, 0.5f);
                }
            }
        }
    }
    /// <summary>
    /// 创建掉落物(根据各掉落概率)
    /// </summary>
    /// <param name="dropClasses">掉落内容</param>
    /// <param name="createPos">生成位置</param>
    public void CreateDropItemBySiglePro(List<DropClass> dropClasses, Vector3 createPos)
    {
        if (dropClasses != null)
        {
            for (int i = 0; i < dropClasses.Count; i++)
            {
                // Each entry is rolled on its own as a percent, so one call can spawn none, one or
                // several items; a DropPro of 100 always drops.
                if (UnityEngine.Random.Range(0f, 100f) <= dropClasses[i].DropPro)
                {
                    CreateDropItem(dropClasses[i].DropName, createPos, true);
                }
            }
        }
    }
    /// <summary>
    /// 按概率产生掉落物
    /// </summary>
    /// <param name="dropClasses"></param>
    /// <param name="createPos"></param>
    public void CreateDropItemByPro(List<DropClass> dropClasses, Vector3 createPos)
    {
        // Builds back-to-back intervals: weights 2, 3 and 5 give [0,2), [2,5) and [5,10), and a
        // roll of 6.1 lands in the third.
        float[,] dropRange = new float[dropClasses.Count, 2];//第一列左值，第二列右值

        float countItemPro = 0;
        for (int i = 0; i < dropClasses.Count; i++)
        {
            dropRange[i, 0] = countItemPro;
            dropRange[i, 1] = dropRange[i, 0] + dropClasses[i].DropPro;
            countItemPro += dropClasses[i].DropPro;
        }

        // A roll equal to the total, or an empty list, matches no interval, so nothing spawns.
        // Zero-weight entries have empty intervals and are never chosen.
        float realNum = UnityEngine.Random.Range(0, countItemPro);

        for (int i = 0; i < dropRange.GetLength(0); i++)
        {
            if (realNum >= dropRange[i, 0] && realNum < dropRange[i, 1])
            {
                CreateDropItem(dropClasses[i].DropName, createPos, true);
                break;
            }
        }

    }
    /// <summary>
    /// 判定掉落下标
    /// </summary>
    /// <param name="dropClasses"></param>
    /// <param name="createPos"></param>
    public int CreateDropItemIndexByPro(List<DropClass> dropClasses, Vector3 createPos)
    {
        float[,] dropRange = new float[dropClasses.Count, 2];//第一列左值，第二列右值

        float countItemPro = 0;
        for (int i = 0; i < dropClasses.Count; i++)
        {
            dropRange[i, 0] = countItemPro;
            dropRange[i, 1] = dropRange[i, 0] + dropClasses[i].DropPro;
            countItemPro += dropClasses[i].DropPro;
        }

        // Same roll as CreateDropItemByPro, but the caller gets the index, or -1 when no interval
        // matched.
        float realNum = UnityEngine.Random.Range(0, countItemPro);
        for (int i = 0; i < dropRange.GetLength(0); i++)
        {
            if (realNum >= dropRange[i, 0] && realNum < dropRange[i, 1])
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 掉落的物品生效
    /// </summary>
    /// <param name="drop"></param>
    /// <returns>false 表示未执行生效</returns>
    public bool RewardDrop(Drop drop)
    {
        var rewardManage = GameManage.Instance.GetComponent<RewardManage>();

        // Always asks for a quantity of 1; the result tells DropItem whether to remove the pickup.
        return rewardManage.CreateReward(drop.RewardType, drop.DropName, 1);
    }

}
