// Scene 2, the battle: GameManage with every manager the code reaches through it (its templates and
// books come from BattleTemplates, the things to play with from BattlePlaced, in Scene2Templates.cs),
// the other singletons, the hero "player", the parents found by name, three small tilemap levels with
// their boss entries, and the HUD and panels the scripts show and hide.
using System.Collections.Generic;
using GridClass;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

static partial class Scenes
{
    static void Battle()
    {
        Kit.Obj("MapSceneSqlControl").AddComponent<MapSceneSqlControl>(); // LevelManage.Awake uses it
        Sound();
        var gmObj = Kit.Obj("GameManage");
        var gm = gmObj.AddComponent<GameManage>();
        BattleTemplates(gm);
        foreach (var t in new[] { typeof(EffectManage), typeof(SpeakDialogManage), typeof(BombManage), typeof(BufferManage),
            typeof(TaskManage), typeof(RewardManage), typeof(RuneManage), typeof(LuckManage), typeof(NPCManage), typeof(EnemyManage),
            typeof(MagicCircleManage), typeof(CreateItemManage), typeof(LevelManage), typeof(DropManage), typeof(GameStatistics), typeof(SpellBook) })
            gmObj.AddComponent(t);
        gm.gameStatistics = gmObj.GetComponent<GameStatistics>();
        foreach (var n in new[] { "Bullets", "NPCs", "Enemys", "Effects", "Items", "Stars", "holes", "Altars", "Fogs", "MagicCircles", "Flags" }) Kit.Obj(n);
        gmObj.GetComponent<BombManage>().Bombs = Kit.Obj("Bombs");

        Kit.Obj("BulletManage").AddComponent<BulletManage>();
        Kit.Obj("FogManage").AddComponent<FogManage>().fogInterval = 1;
        Kit.Obj("FindPath").AddComponent<FindPath>();
        var doors = Kit.Obj("TransferDoorManage").AddComponent<TransferDoorManage>();
        doors.TransferDoorCp = new Transform[0];
        doors.TransferDoorCP2 = new List<TransferDoorClass>();
        var weapons = Kit.Obj("WeaponManage").AddComponent<WeaponManage>();
        weapons.weaponList = new List<GameObject>();
        weapons.weaponDefenseList = new List<GameObject>();
        Kit.Obj("Main Camera", null, new Vector3(-6, 0, -10)).AddComponent<Camera>().gameObject.AddComponent<GameCamera>();
        var mapCam = Kit.Obj("MapCamera", null, new Vector3(0, 0, -10)); // before MiniMap, whose Start locks it
        mapCam.AddComponent<Camera>();
        mapCam.AddComponent<MapCamera>().moveLimits = new float[] { 3, -3, -4, 4 };

        BattleLevels(gm);
        var ui = Kit.Ui("Canvas").transform;
        var score = BattleHud(gm, ui);
        BattlePanels(gm, ui, mapCam);

        // The hero, left of the levels' range (x -4..4, y -3..3) so the first steps are clear: moves with
        // WASD or the joystick; its death clip calls OnReSetPlayerPos when it ends.
        var stick = Stick<PlayerControl>("PlayerControl", "Knob", ui);
        var skill = Stick<SkillControl>("SkillControl", "SkillKnob", ui);
        gm.WeaponControl = skill.gameObject;
        foreach (var w in gm.Weapons ?? new List<GameObject>())
        {
            if (w.GetComponent<Weapon>() is Weapon a) a.skillControl = skill;
            if (w.GetComponent<WeaponDefense>() is WeaponDefense d) d.skillControl = skill;
        }
        var hero = Kit.Obj("player", null, new Vector3(-6, 0, 0), "Player").Layer("Player");
        hero.Renderer(); hero.Circle(0.25f, false);
        var ani = hero.AddComponent<Animator>();
        ani.AddEvent("PlayerDieByHole", 1, "OnReSetPlayerPos");
        var p = gm.player = hero.AddComponent<player>();
        p.ani = ani; p.playerControl = stick; p.uiScoreShow = score;

        BattlePlaced();
    }

    /// <summary>Three small levels, inactive until StartLevel; a few tiles each, one a RandomTile; bosses on 1 and 3.</summary>
    static void BattleLevels(GameManage gm)
    {
        var rock = ScriptableObject.CreateInstance<Tile>();
        rock.sprite = Kit.Sprite("rock");
        var grass = ScriptableObject.CreateInstance<RandomTile>();
        grass.m_Sprites = new[] { Kit.Sprite("grass1"), Kit.Sprite("grass2"), Kit.Sprite("grass3") };
        var parent = Kit.Obj("Levels");
        var levels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var lv = levels[i] = Kit.Obj("TileMapLevel" + (i + 1), parent.transform);
            var map = lv.AddComponent<Tilemap>();
            foreach (var x in new[] { 3, 4 }) map.SetTile(new Vector3Int(x, 2 - i, 0), rock);
            foreach (var x in new[] { -4, -3 }) map.SetTile(new Vector3Int(x, -3 + i, 0), grass);
            lv.AddComponent<TilemapManage>().CreateItem = new CreateItemClass
            {
                StarsNum = new[] { 4, 2, 1, i }, holesNum = 2 + i, AltarNum = 1,
                createRange_Xmin = -4, createRange_Xmax = 4, createRange_Ymin = -3, createRange_Ymax = 3,
            };
            lv.SetActive(false);
        }
        var lm = gm.GetComponent<LevelManage>();
        lm.TileMapLevels = levels;
        lm.levelParentTrans = parent.transform;
        lm.LevelBossClasses = new List<LevelManage.LevelBossClass>();
        for (int i = 0; i < 3; i++)
            lm.LevelBossClasses.Add(new LevelManage.LevelBossClass { IsHaveBoss = i != 1, BossName = "SoldierBoss", createPos = new Vector3(3, 1, 0) });
        gm.TileMap = parent;
    }

    /// <summary>Stars and hearts, the armor bar, buffs, tasks, the cast bar and the notices.</summary>
    static UIScoreShow BattleHud(GameManage gm, Transform ui)
    {
        var score = Kit.Ui("ScorePanel", ui).AddComponent<UIScoreShow>();
        score.HeartText = Kit.Text("HeartText", score.transform);
        score.StartText = Kit.Text("StarText", score.transform);
        var heart = Kit.Image("HeartIcon", score.transform).gameObject;
        heart.AddComponent<HeartBrokenAni>().ani = heart.AddComponent<Animator>();
        var armor = score.armorPanelObj = Kit.Ui("ArmorPanel", score.transform);
        score.armorBar = Kit.Image("ArmorBar", armor.transform);
        score.armorValueText = Kit.Text("ArmorValueText", armor.transform);

        gm.GetComponent<BufferManage>().BufferItemGrid = Kit.Ui("BufferItemGrid", ui);
        var task = gm.GetComponent<TaskManage>();
        task.TaskPanel = Kit.Ui("TaskPanel", ui);
        task.taskItemGrid = Kit.Ui("TaskItemGrid", task.TaskPanel.transform);
        task.BtnText = Kit.Text("TaskBtnText", ui, "[-]任务");
        gm.GetComponent<SpeakDialogManage>().speakDialogGrid = Kit.Ui("SpeakDialogGrid", ui);
        gm.GetComponent<RuneManage>().runeItemGrid = Kit.Ui("RuneItemGrid", ui);

        var bar = Kit.Ui("CastingBar", ui);
        Spell S(string name, float time, Color c) => new Spell { Name = name, CastTime = time, Barcolor = c, Icon = Kit.Sprite(name) };
        gm.spellBook = gm.GetComponent<SpellBook>()
            .Set("spells", new[] { S("传送", 1, Color.white), S("祈祷", 1, Color.yellow), S("通关", 2, Color.green), S("收获", 1, Color.red) })
            .Set("castingBar", bar).Set("castingBarFill", Kit.Image("CastingBarFill", bar.transform))
            .Set("spellIcon", Kit.Image("SpellIcon", bar.transform)).Set("spellName", Kit.Text("SpellName", bar.transform));
        bar.SetActive(false);

        var notice = Kit.Ui("SystemNotice", ui);
        notice.AddComponent<Image>();
        var sn = notice.AddComponent<SystemNotice>();
        sn.noticeText = Kit.Text("NoticeText", notice.transform);
        sn.panelShowColoe = new Color(0, 0, 0, 0.5f);
        return score;
    }

    /// <summary>Panels: settlement, enemy health, NPC dialog, rune picker, lottery, mini map, view overlay.</summary>
    static void BattlePanels(GameManage gm, Transform ui, GameObject mapCam)
    {
        var fs = Kit.Ui("FinalSettlement", ui).AddComponent<FinalSettlement>();
        var sp = fs.thiPanel = Kit.Ui("SettlementPanel", fs.transform);
        fs.TitleBg = Kit.Image("TitleBg", sp.transform);
        fs.titleText = Kit.Text("TitleText", sp.transform);
        fs.completeFx = Kit.Ui("CompleteFx", sp.transform);
        fs.stars = new GameObject[3];
        for (int i = 0; i < 3; i++) fs.stars[i] = Kit.Image("SettlementStar" + (i + 1), sp.transform).gameObject;
        fs.msgTexts = new[] { Kit.Text("KillNum", sp.transform), Kit.Text("CollectNum", sp.transform), Kit.Text("DieNum", sp.transform) };

        var eh = Kit.Ui("EnemyHealthPanel", ui).AddComponent<EnemyHealthPanel>();
        var ehp = eh.enemyHealthPanelObj = Kit.Ui("EnemyHealthBar", eh.transform);
        eh.enemyHealthBar = Kit.Image("EnemyHealthFill", ehp.transform);
        eh.enemyHealthValueText = Kit.Text("EnemyHealthValue", ehp.transform);
        eh.enemyNameText = Kit.Text("EnemyName", ehp.transform);

        var nd = gm.npcDialog = Kit.Ui("NpcDialog", ui).AddComponent<NpcDialog>();
        nd.dialogText = Kit.Text("DialogText", nd.transform);

        // Rune picker: the offerings an altar accepts, one under another on the choose panel.
        var rc = gm.checkRuneControl = Kit.Ui("CheckRuneControl", ui).AddComponent<CheckRuneControl>();
        var page = rc.choosePanelGameObject = Kit.Ui("RuneChoosePanel", rc.transform);
        rc.choosePanel = (RectTransform)page.transform;
        rc.center = (RectTransform)Kit.Ui("RuneCenter", rc.transform).transform;
        // A drag on the picker scrolls the offerings up and down (StartDrag/EndDrap wrap it).
        var scroll = rc.gameObject.AddComponent<ScrollRect>();
        scroll.content = rc.choosePanel; scroll.horizontal = false;
        rc.star = Kit.Image("RuneStar", rc.transform).gameObject;
        var runes = new[] { ("AddHearth", "生命", "获得一颗心", 3), ("RebirthPoint", "重生", "在此处重生", 1), ("GiveKnife", "匕首", "获得一把匕首", 2),
            ("GiveMeteorSword", "流星剑", "获得一把流星剑", 4), ("AddDefense", "护卫", "获得一件护卫", 2) };
        // Tall enough (the 100 view plus the runes' span on each side) for the picker to rest each rune on the centre line.
        rc.choosePanel.sizeDelta = new Vector2(100, 100 + 2 * 60 * (runes.Length - 1));
        rc.InsName = Kit.Text("RuneName", rc.transform);
        rc.InsContent = Kit.Text("RuneIns", rc.transform);
        rc.InsConsume = Kit.Text("RuneConsume", rc.transform);
        rc.elements = new RectTransform[runes.Length];
        for (int i = 0; i < runes.Length; i++)
        {
            var (id, name, ins, cost) = runes[i];
            var item = Kit.Ui("Rune" + id, page.transform, new Vector2(0, -60 * i));
            item.AddComponent<CircleImage>();
            item.AddComponent<RunePageItem>().Rune = new Rune { RuneID = id, RuneName = name, Ins = ins, Consume = cost, RewardType = RewardManage.RewardType.Give, Icon = Kit.Sprite(id) };
            rc.elements[i] = (RectTransform)item.transform;
        }

        var luck = gm.GetComponent<LuckManage>();
        luck.luckPage = Kit.Ui("LuckPage", ui);
        luck.luckItemGrid = Kit.Ui("LuckItemGrid", luck.luckPage.transform);
        var prizes = new List<GameObject>();
        foreach (var (id, name, num) in new[] { ("Star", "星星", 5), ("AddHearth", "生命", 1), ("SetKnifeCreateBomb", "爆炸刀", 1), ("Bomb", "炸弹", 2) })
        {
            var it = Kit.Ui("Luck" + id, luck.luckItemGrid.transform);
            var li = it.AddComponent<LuckItem>();
            li.checkImgObj = Kit.Image("LuckCheck", it.transform).gameObject;
            li.itemImgObj = Kit.Image("LuckIcon", it.transform).gameObject;
            li.itemText = Kit.Text("LuckText", it.transform);
            li.Luck = new Luck { LuckId = id, LuckName = name, LuckNum = num, RewardType = RewardManage.RewardType.Give, Icon = Kit.Sprite(id) };
            prizes.Add(it);
        }
        luck.Set("luckItemList", prizes).Set("consume", 5f);

        var mm = Kit.Ui("MiniMap", ui).AddComponent<MiniMap>();
        mm.miniMapObj = Kit.Ui("MiniMapPanel", mm.transform);
        mm.miniCamera = mapCam;

        var cx = Kit.Ui("CameraEX", ui).AddComponent<CameraEX>();
        cx.cameraExObj = Kit.Image("CameraExPanel", cx.transform).gameObject;
        cx.textShow = Kit.Text("CameraExText", cx.cameraExObj.transform);
    }
}
