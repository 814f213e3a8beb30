/*
 * Keeps a running per-name tally of game events and passes each event on to listeners. Callers
 * report deaths through SomethingDie and pickups through SomethingGet. Each of these adds a count
 * to the shared list through Statistics and then raises the matching event, so subscribers such as
 * the level logic can react. The list is the only state and lives as long as this singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameStatistics : MonoSingletonBase<GameStatistics>
{

    #region 游戏数据统计的类
    public class StatisticsClass
    {
        public string Name;
        public string Type;
        public int Num;
    }
    #endregion
    private List<StatisticsClass> statisticsList = new List<StatisticsClass>();

    public delegate void SomethingDieNotify(string DeadName, string DeadType, string KillerName);
    public event SomethingDieNotify OnSomethingDieNotify;
    public delegate void SomethingGetNotify(string GetName, string GetType, string GiverName, int GetNum);
    public event SomethingGetNotify OnSomethingGetNotify;

    #region 属性
    public List<StatisticsClass> StatisticsList
    {
        get
        {
            return statisticsList;
        }

        set
        {
            statisticsList = value;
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

    #region 统计

    /// <summary>
    /// Entries are merged by Name alone. Type is set only when an entry is first created, so a
    /// later call with the same name but another type just adds to Num. Example: ("Coin", 3) then
    /// ("Coin", 2) leave one entry with Num 5.
    /// </summary>
    private void Statistics(string ItemName, string ItemType, int ItenNum)
    {
        StatisticsClass statistics = StatisticsList.Find(x => x.Name == ItemName);
        if (statistics != null)
        {
            statistics.Num += ItenNum;
        }
        else
        {
            statistics = new StatisticsClass();
            statistics.Name = ItemName;
            statistics.Num = ItenNum;
            statistics.Type = ItemType;
            StatisticsList.Add(statistics);
        }
    }

    public void SomethingDie(string DeadName, string DeadType, string KillerName)
    {
        // A player death is tallied under the fixed name "Die". Any other death is tallied under
        // the dead object's name. DeadType is not stored and only reaches listeners.
        if (DeadName == "Player")
        {
            Statistics("Die", "Event", 1);
        }
        else
        {
            Statistics(DeadName, "Kill", 1);
        }
        if (OnSomethingDieNotify != null)
        {
            OnSomethingDieNotify(DeadName, DeadType, KillerName);
        }
    }

    public void SomethingGet(string GetName, string GetType, string GiverName, int GetNum)
    {
        // Tallied under GetType, not GetName, so all pickups of one type share a single count.
        Statistics(GetType, "Get", GetNum);
        if (OnSomethingGetNotify != null)
        {
            OnSomethingGetNotify(GetName, GetType, GiverName, GetNum);
        }
    }

    #endregion
}
