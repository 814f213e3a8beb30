/*
 * Picks the active level at scene start and tracks boss state for each level. Awake clears the
 * current battle's stored statistics and reads the level and battle id, either from the test
 * fields or from PlayerPrefs. It then activates that level's tilemap, rebuilds the path grid and
 * loads the sound settings. Start subscribes to death notifications so that a killed boss is
 * marked on its level. Level numbers are 1-based, so every per-level lookup indexes CurrLevel - 1
 * into TileMapLevels or levelBossClasses, which line up by level.
 */
using GridClass;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 几号城管理
/// 如：
/// 1. 草原城
/// 2. 沙漠城
/// 3. 冰岛城
/// 4. 地牢
/// </summary>
public class LevelManage : MonoSingletonBase<LevelManage>
{
    /// <summary>
    /// 地块 (1-9号)
    /// </summary>
    public GameObject[] TileMapLevels;

    /// <summary>
    /// One entry per level, in level order: entry i describes level i + 1.
    /// </summary>
    [SerializeField]
    private List<LevelBossClass> levelBossClasses; // Boss

    [System.Serializable]
    public class LevelBossClass
    {
        [SerializeField]
        private bool isHaveBoss;
        [SerializeField]
        private bool isKilledBoss;
        [SerializeField]
        private bool isCreatedBoss;
        [SerializeField]
        private string bossName;


        [SerializeField]
        public Vector3 createPos;

        #region 属性

        public bool IsHaveBoss
        {
            get
            {
                return isHaveBoss;
            }

            set
            {
                isHaveBoss = value;
            }
        }

        public string BossName
        {
            get
            {
                return bossName;
            }

            set
            {
                bossName = value;
            }
        }

        public bool IsKilledBoss
        {
            get
            {
                return isKilledBoss;
            }

            set
            {
                isKilledBoss = value;
            }
        }

        public bool IsCreatedBoss
        {
            get
            {
                return isCreatedBoss;
            }

            set
            {
                isCreatedBoss = value;
            }
        }
        #endregion
    }

    #region 属性
    /// <summary>
    /// 当前关卡
    /// </summary>
    [SerializeField]
    private int currLevel;

    public int CurrLevel
    {
        get
        {
            return currLevel;
        }

        set
        {
            currLevel = value;
        }
    }

    /// <summary>
    /// 当前个人战绩实例Id
    /// </summary>
    [SerializeField]
    private string battleId;
    public string BattleId
    {
        get
        {
            return battleId;
        }

        set
        {
            battleId = value;
        }
    }

    public List<LevelBossClass> LevelBossClasses
    {
        get
        {
            return levelBossClasses;
        }

        set
        {
            levelBossClasses = value;
        }
    }
    #endregion
    #region 变量
    public Transform levelParentTrans;
    #endregion

    /****************** Logic *********************/
    #region 
    public bool isTest;
    public int testLevel = 1;
    public string testBattleId=string.Empty;
    #endregion
    /****************** Unity *********************/
    #region 游戏逻辑分支
    private void Awake()
    {
        MapSceneSqlControl.Instance.ClearAllCurrBattleStatistics();
        if (isTest)
        {
            StartLevel(testLevel, testBattleId);
        }
        else
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, and StartLevel ignores
            // level 0, so no tilemap is activated in that case.
            int level = PlayerPrefs.GetInt("level");
            string battleId = PlayerPrefs.GetString("battleId");
            StartLevel(level, battleId);
        }
        SoundManage.Instance.LoadSoundPrefs();
    }

    // Start is called before the first frame update
    void Start()
    {
        // From here on, deaths reported through GameStatistics.SomethingDie reach
        // OnSomethingDieNotify.
        GameStatistics.Instance.OnSomethingDieNotify += new GameStatistics.SomethingDieNotify(OnSomethingDieNotify);
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region 

    /// <summary>
    /// 事件监听 OnSomethingDieNotify 
    /// </summary>
    /// <param name="DeadName"></param>
    /// <param name="DeadType"></param>
    /// <param name="KillerName"></param>
    void OnSomethingDieNotify(string DeadName, string DeadType, string KillerName)
    {
        // Any dead name containing "SoldierBoss" marks the current level's boss as killed. That
        // flag then stops CreateLevelBoss from spawning the boss again.
        if (DeadName.Contains("SoldierBoss"))
        {
            LevelBossClasses[CurrLevel - 1].IsKilledBoss = true;
        }
    }

    /// <summary>
    /// 生成当前关卡Boss
    /// </summary>
    public void CreateLevelBoss()
    {
        // Spawns only when the current level has an entry flagged as having a boss that is not yet
        // killed. The Count check keeps the index in range for levels beyond the list. Example:
        // CurrLevel 3 needs at least 3 entries and reads entry 2.
        if (LevelBossClasses.Count >= CurrLevel && LevelBossClasses[CurrLevel - 1].IsHaveBoss && !LevelBossClasses[CurrLevel - 1].IsKilledBoss)
        {
            LevelBossClasses[CurrLevel - 1].IsCreatedBoss = true;
            EnemyManage.Instance.CreateEnemy(LevelBossClasses[CurrLevel - 1].BossName, LevelBossClasses[CurrLevel - 1].createPos);
        }
    }

    /// <summary>
    /// Reads the CreateItem range of the active level's TilemapManage, so a level of at least 1
    /// must have been started.
    /// </summary>
    public CreateItemClass GetCurrTileMapRange()
    {
        return TileMapLevels[CurrLevel - 1].GetComponent<TilemapManage>().CreateItem;
    }

    public TilemapManage GetCurrTileMap()
    {
        // With no level started yet, this falls back to the first tilemap that is still inactive
        // instead of indexing by level.
        if (currLevel == 0)
        {
            for (int i = 0; i < TileMapLevels.Length; i++)
            {
                if (!TileMapLevels[i].activeSelf)
                {
                    return TileMapLevels[i].GetComponent<TilemapManage>();
                }
            }
        }
        return TileMapLevels[CurrLevel - 1].GetComponent<TilemapManage>();
    }

    /// <summary>
    /// 按关卡序号 开始 生成当前关卡 地块
    /// </summary>
    /// <param name="level"></param>
    public void StartLevel(int level, string _battleId)
    {
        // Levels are 1-based. A level of 0 (none saved) or above the array length leaves CurrLevel,
        // BattleId and every tilemap unchanged.
        if (level > 0 && TileMapLevels.Length >= level)
        {
            CurrLevel = level;
            BattleId = _battleId;
            TileMapLevels[level - 1].SetActive(true);
            FindPath.Instance.InitGrid();
        }

    }
    #endregion
}
