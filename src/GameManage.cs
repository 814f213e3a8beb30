using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManage : MonoSingletonBase<GameManage>
{

    #region 对象

    /// <summary>
    /// 玩家对象
    /// </summary>
    public player player;

    /// <summary>
    /// 星星对象
    /// </summary>
    public GameObject[] Stars;

    /// <summary>
    /// 静态标识 (解密标识等多标实例化需求物体)
    /// </summary>
    public GameObject[] staticSigns;

    /// <summary>
    /// 地洞预制体
    /// </summary>
    public GameObject hole;

    /// <summary>
    /// Scene-wide singleton holding templates, data books and shared references. Mercenary reaches
    /// EffectManage and SpeakDialogManage through GetComponent on this object, so those components
    /// must sit on the same GameObject.
    /// </summary>
    public CheckRuneControl checkRuneControl;
    /// <summary>
    /// Npc对话
    /// </summary>
    public NpcDialog npcDialog;

    /// <summary>
    /// 法术书
    /// </summary>
    public SpellBook spellBook;

    /// <summary>
    /// 武器列表
    /// </summary>
    public List<GameObject> Weapons;
    /// <summary>
    /// 武器控制对象
    /// </summary>
    public GameObject WeaponControl;
    /// <summary>
    /// 子弹模板
    /// </summary>
    public List<GameObject> bulletTemps;

    /// <summary>
    /// 炸弹模板
    /// </summary>
    public GameObject[] BombTemps;

    /// <summary>
    /// 太阳圣坛 当前物件
    /// </summary>
    public GameObject Altar_Curr;
    public GameObject flag;

    /// <summary>
    /// 法术通关触发 太阳圣坛 模板
    /// </summary>
    public GameObject AltarTemp;

    public GameObject TileMap;

    /// <summary>
    /// npc对话窗口模板
    /// </summary>
    public GameObject speakDialogTemp;
    /// <summary>
    /// 方阵展示模板
    /// </summary>
    public GameObject controlAreaTemp;
    /// <summary>
    /// 迷雾管理模板
    /// </summary>
    public GameObject fogTemp;

    #endregion

    #region 游戏数据
    /// <summary>
    /// 拾取物模板
    /// </summary>
    public GameObject bufferItemTemp;

    /// <summary>
    /// 拾取物
    /// </summary>
    public List<Buffer> bufferBook;

    /// <summary>
    /// 任务物模板
    /// </summary>
    public GameObject taskItemTemp;

    /// <summary>
    /// 任务物
    /// </summary>
    public List<Task> taskBook;

    // 法阵模板
    public GameObject runeItemTemp;
    public List<Rune> runeBook;  // 法阵数据

    /// <summary>
    /// 击杀掉落模板
    /// </summary>
    public GameObject dropItemTemp;

    /// <summary>
    /// 击杀掉落数据
    /// </summary>
    public List<Drop> dropBook;

    #endregion

    /// <summary>
    /// Statistics are also reachable through the GameStatistics singleton.
    /// </summary>
    public GameStatistics gameStatistics;

    /// <summary>
    /// Npc列表
    /// </summary>

    public List<GameObject> npcTempList;
    /// <summary>
    /// Enemy列表
    /// </summary>
    public List<GameObject> EnemyTempList;
    /// <summary>
    /// 特效模板列表
    /// </summary>
    public List<GameObject> effectTempList;
    /// <summary>
    /// 法阵模板列表
    /// </summary>
    public List<GameObject> magicCircleTempList;
    /// <summary>
    /// 庄稼模板列表
    /// </summary>
    public List<Crop> crops;

    /// <summary>
    /// 玩家尾迹模板列表
    /// </summary>
    public List<GameObject> trails;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector value with the SpellBook on this same object; reads made before
        // Start see the Inspector value.
        spellBook = GetComponent<SpellBook>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
