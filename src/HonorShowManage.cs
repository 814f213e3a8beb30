/*
 * Fills three trophy shelves on Start from the game statistics. The HonorName of each shelf
 * child's HonorShowItem is looked up among the statistics of one type, Enemy, Item or NPC; a
 * matching row with a positive Num shows the item with that count, and a zero or negative Num
 * hides it. The three methods differ only in the type string and the parent object.
 */
using UnityEngine;

public class HonorShowManage : MonoBehaviour
{
    public GameObject EnemyPavilionObj;
    public GameObject CollectPavilionObj;
    public GameObject NPCPavilionObj;
    // Start is called before the first frame update
    void Start()
    {
        SetEnemyPavilionShow();
        SetCollectPavilionShow();
        SetNPCPavilionShow();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Iterating a Transform visits only its direct children, so every item must sit directly under
    /// EnemyPavilionObj and carry a HonorShowItem.
    /// </summary>
    private void SetEnemyPavilionShow()
    {
        var result = MapSceneSqlControl.Instance.GetGameStatisticsByType("Enemy");
        foreach (Transform trans in EnemyPavilionObj.transform)
        {
            // The filter matches the Name column to the item's HonorName, and only the first
            // matching row is read.
            var rowData = result.Select("Name ='" + trans.gameObject.GetComponent<HonorShowItem>().HonorName + "'");
            // With no matching row the item is left alone, keeping whatever IsShow and Num it
            // already had.
            if (rowData != null && rowData.Length>0)
            {
                // A row with Num 3 shows the item with count 3; Num 0 hides it.
                int num = System.Convert.ToInt32(rowData[0]["Num"]);
                if (num > 0)
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = true;
                    trans.gameObject.GetComponent<HonorShowItem>().Num = num;
                }
                else
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = false;
                }
            }
        }

    }
    private void SetCollectPavilionShow()
    {
        // The same lookup as the enemy shelf, run against the Item statistics.
        var result = MapSceneSqlControl.Instance.GetGameStatisticsByType("Item");
        foreach (Transform trans in CollectPavilionObj.transform)
        {
            var rowData = result.Select("Name ='" + trans.gameObject.GetComponent<HonorShowItem>().HonorName + "'");
            if (rowData != null && rowData.Length > 0)
            {
                int num = System.Convert.ToInt32(rowData[0]["Num"]);
                if (num > 0)
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = true;
                    trans.gameObject.GetComponent<HonorShowItem>().Num = num;
                }
                else
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = false;
                }
            }
        }
    }
    private void SetNPCPavilionShow()
    {
        // The same lookup again, for the NPC statistics under NPCPavilionObj.
        var result = MapSceneSqlControl.Instance.GetGameStatisticsByType("NPC");
        foreach (Transform trans in NPCPavilionObj.transform)
        {
            var rowData = result.Select("Name ='" + trans.gameObject.GetComponent<HonorShowItem>().HonorName + "'");
            if (rowData != null && rowData.Length > 0)
            {
                int num = System.Convert.ToInt32(rowData[0]["Num"]);
                if (num > 0)
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = true;
                    trans.gameObject.GetComponent<HonorShowItem>().Num = num;
                }
                else
                {
                    trans.gameObject.GetComponent<HonorShowItem>().IsShow = false;
                }
            }
        }
    }
}
