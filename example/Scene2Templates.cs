// Scene 2, the battle: the templates and data books GameManage holds (weapons, bullets, bombs, altar,
// flag, hole, stars, signs, speech bubble, control area, fog, buffer/task/rune/drop items and books,
// NPCs, enemies, effects, the slow circle, crops, the blood trail) and the things placed in the level
// to play with. Battle() in Scene2.cs calls BattleTemplates right after GameManage and BattlePlaced
// once the hero and the named parents exist.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RT = RewardManage.RewardType;
using NT = NPC.NPCTypeEnum;
using BT = Buffer.BufferTypeEnum;

static partial class Scenes
{
    /// <summary>A part of an object, with a sprite, at (x, y) on it.</summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var c = Kit.Obj(name, parent.transform, new Vector3(x, y));
        c.Renderer();
        return c;
    }

    /// <summary>A drop entry: its name and its chance (or weight).</summary>
    static DropClass Dc(string name, float pro) => new DropClass { DropName = name, DropPro = pro };

    static void BattleTemplates(GameManage gm)
    {
        // A component with inspector fields given as name, value pairs.
        T Add<T>(GameObject g, params object[] f) where T : Component
        {
            var c = g.AddComponent<T>();
            for (int i = 0; i < f.Length; i += 2) c.Set((string)f[i], f[i + 1]);
            return c;
        }
        // A template with a sprite and a trigger (r > 0) or solid (r < 0) circle.
        GameObject Temp(string name, float r = 0, string tag = null, string layer = null)
        {
            var g = Kit.Prefab(name, tag);
            g.Renderer();
            if (r != 0) g.Circle(Mathf.Abs(r), r > 0);
            if (layer != null) g.Layer(layer);
            return g;
        }
        GameObject Ui(string name) { var g = Kit.Prefab(name); g.AddComponent<Image>(); return g; }

        // Weapons orbit the hero; a trigger ring hurts enemies (Type 1) or turns bullets (Type 2). The
        // armor's ring lies inside the MeteorSword's muzzle (0.6 out), so it turns only bullets coming in.
        GameObject Wpn(string name, int type = 1, params object[] f)
        {
            var g = Kit.Prefab(name, "Weapon").Layer("Weapon");
            g.Circle(type == 2 ? 0.4f : 0.7f);
            var blade = Child(g, "Blade", 0.6f);
            Add<Weapon>(g, new object[] { "weaponName", name, "Type", type, "colorItem", blade, "EffectPointObj", blade }.Concat(f).ToArray());
            return g;
        }
        GameObject Armor(string name, Weapon.DefensePartEnum part) => Wpn(name, 2, "defensePart", part, "defenseType", 2, "hP", 3f, "maxHp", 3f);
        gm.Weapons = new List<GameObject> {
            Wpn("Knife"), Wpn("Guard", 2, "defensePart", Weapon.DefensePartEnum.Around), // [0] the dagger and [1] the defence piece RewardManage hands out
            Wpn("SnailSword"), Wpn("PhoenixSword"),
            Wpn("MeteorSword", 1, "fireRate", 2f, "isCanControl", true, "hP", 20f), // the skill stick aims it (Battle() hands it the stick)
            Armor("StellArmorHead", Weapon.DefensePartEnum.Head), Armor("StellArmorChest", Weapon.DefensePartEnum.Chest),
            Armor("StellArmorShield", Weapon.DefensePartEnum.Shield) };
        gm.Weapons[4].transform.Find("Blade").localPosition = new Vector3(-0.6f, 0); // MeteorSword fires from the end it points with

        GameObject Blt(string name, Bullet.BulletTypeEnum type, float speed)
        {
            var g = Temp(name, 0.1f, "Bullet", "Bullet");
            Add<Bullet>(g, "bulletName", name, "bulletType", type, "speed", speed);
            return g;
        }
        gm.bulletTemps = new List<GameObject> { Blt("MeteorBullte", Bullet.BulletTypeEnum.Player, 1), Blt("TurretBullet", Bullet.BulletTypeEnum.Enemy, 2) };

        var bomb = Temp("Bomb", 0.1f);
        Add<Bomb>(bomb, "fx_bomb", Kit.Obj("Boom", bomb.transform).AddComponent<ParticleSystem>(), "fx_flame", Kit.Obj("Flame", bomb.transform).AddComponent<ParticleSystem>(),
            "exploreRangeSprite", Child(bomb, "Range"), "harm", 2f, "harm_range", 1f, "delay_time", 2f);
        gm.BombTemps = new[] { bomb };

        gm.AltarTemp = Temp("Altar", 0.4f);
        Add<Altar>(gm.AltarTemp, "targetColor", Color.yellow, "UsedColor", Color.gray);
        gm.flag = Temp("Flag");
        gm.hole = Temp("hole", 0.5f);
        gm.Stars = new[] { 1, 3, 9, 27 }.Select(v =>
        {
            var s = Temp("star" + v, 0.15f);
            s.AddComponent<Animator>();
            Add<StarManage>(s, "startype", (StarManage.StarType)v);
            return s;
        }).ToArray();
        gm.staticSigns = new[] { Temp("SlowSign"), Temp("BurnSign") };
        gm.controlAreaTemp = Temp("ControlArea");
        gm.fogTemp = Temp("Fog", 0.25f);
        gm.fogTemp.AddComponent<Fog>();

        var speak = Ui("SpeakDialog");
        Add<SpeakDialog>(speak, "speakText", Kit.Text("Words", speak.transform));
        gm.speakDialogTemp = speak;

        gm.bufferItemTemp = Ui("BufferItem");
        Add<BufferItem>(gm.bufferItemTemp, "mask", Kit.Image("Mask", gm.bufferItemTemp.transform), "TimeObj", Kit.Text("Time", gm.bufferItemTemp.transform));
        Buffer Buf(string id, float time, BT[] types = null, float value = 1, string name = null) => new Buffer
        {
            BufferID = id, BufferName = name ?? id, BufferTime = time, IsUseBufferTime = time > 0, IsGoodBuffer = true, RewardType = RT.Give,
            BufferTypes = (types ?? new BT[0]).ToList(), BufferValues = (types ?? new BT[0]).Select(_ => value).ToList(),
            BufferIcon = Kit.Sprite(id), IconColor = Color.white
        };
        // SlowMagic only shows its icon: MagicCircle changes the speed itself.
        gm.bufferBook = new List<Buffer> { Buf("AddHearthBuffer", 10), Buf("SlowMagic", 0), Buf("SpeedUp", 10, new[] { BT.PlayerSpeed }, 1.5f),
            Buf("HarmUp", 10, new[] { BT.PlayerHarm }, 2), Buf("Mantuoluo", 10, new[] { BT.ViewEffect }, 1, "曼陀罗") };

        var task = gm.taskItemTemp = Ui("TaskItem");
        Add<TaskItem>(task, "mask", Kit.Image("Mask", task.transform), "btnText", Kit.Text("TaskItemBtn", task.transform),
            "TaskTitle", Kit.Text("TaskTitle", task.transform), "TaskProgress", Kit.Text("TaskProgress", task.transform), "TaskReward", Kit.Text("TaskReward", task.transform));
        Task Tsk(string id, Task.TaskType type, string[] names, string[] types, float num, string reward) => new Task
        {
            TaskId = id, TaskName = id, TaskType1 = type, TargetNames = names.ToList(), TargetTypes = types.ToList(), TargetNum = num,
            RewardType1 = RT.Give, RewardName = reward, RewardNum = 1
        };
        var hurry = Tsk("HurryStars", Task.TaskType.Collect, new string[0], new[] { "Star" }, 15, "GiveStellArmorHead");
        hurry.IsTimelimit = true; hurry.LimitTime = 10;
        gm.taskBook = new List<Task> { Tsk("KillSoldiers", Task.TaskType.Kill, new[] { "Soldier", "SoldierSir" }, new string[0], 2, "GivePhoenixSword"),
            Tsk("CollectStars", Task.TaskType.Collect, new string[0], new[] { "Star" }, 5, "GiveStellArmorChest"), hurry };

        gm.runeItemTemp = Kit.Prefab("RuneItem");
        gm.runeItemTemp.AddComponent<CircleImage>();
        gm.runeItemTemp.AddComponent<RunePageItem>();
        Rune Rn(string id, string name, RT type, int consume) => new Rune { RuneID = id, RuneName = name, Ins = name, RewardType = type, Consume = consume, Icon = Kit.Sprite(id) };
        gm.runeBook = new List<Rune> { Rn("GiveSnailSword", "蜗牛剑", RT.Give, 3), Rn("AddHearthBuffer", "生命祝福", RT.Give, 5),
            Rn("RebirthPoint", "重生点", RT.Give, 1), Rn("GiveStellArmorChest", "星之胸甲", RT.Give, 9), Rn("FireRune", "火焰法阵", RT.Rune, 2) };

        gm.dropItemTemp = Temp("DropItem", -0.2f);
        Add<DropItem>(gm.dropItemTemp, "dropSpriteObj", Child(gm.dropItemTemp, "Icon"));
        Drop Drp(RT type, string name) => new Drop { RewardType = type, DropName = name, DropItemIcon = Kit.Sprite(name) };
        gm.dropBook = new List<Drop> { Drp(RT.Title, "Title"), Drp(RT.Give, "Star"), Drp(RT.Give, "GiveKnife"), Drp(RT.Give, "AddHearthBuffer"),
            Drp(RT.Rune, "FireRune"), Drp(RT.CreateItem, "ControlArea"), Drp(RT.CreateEnemy, "Soldier"), Drp(RT.CreateNpc, "TaskNpc"),
            Drp(RT.Give, "GiveStellArmorShield"), Drp(RT.Give, "GiveSnailSword"), Drp(RT.Give, "Bomb"), Drp(RT.Give, "AddHearth"), Drp(RT.Give, "Die") };

        // NPCs talk on contact; their choice items (hidden until the talk ends) sit below them.
        GameObject Npc(NT type, params (string name, int choose)[] items)
        {
            var g = Temp(type.ToString(), -0.3f, "NPC", "NPC");
            var objs = items.Select((it, i) =>
            {
                var o = Kit.Obj(it.name, g.transform, new Vector3(0.8f * i - 0.4f * (items.Length - 1), -0.9f));
                o.Circle(0.2f);
                Add<NPCItemManage>(o, "nPCType", type, "item", Child(o, "Item"), "npcObj", g, "chooseOptions", it.choose);
                return o;
            }).ToArray();
            Add<NPC>(g, "nPCType", type, "diags", new List<string> { "你好，旅行者！", "走到我下面的物品上做选择。" }, "completeDiags", new List<string> { "祝你好运！" },
                "worldSpeaks", new List<string> { type.ToString() }, "npcItemObjs", objs, "controlObjList", new List<GameObject>(), "distance_EndDialog", 1.5f);
            return g;
        }
        gm.npcTempList = new List<GameObject> { Npc(NT.TaskNpc, ("GiveStellArmorHead", 1), ("GivePhoenixSword", 1), ("GiveStellArmorChest", 1)), Npc(NT.LuckNpc, ("Lottery", 1)), Npc(NT.MercenaryMan, ("Hire", 1)),
            Npc(NT.RobberMan, ("Pay", 1), ("Refuse", 2)), Npc(NT.DialogNpc), Npc(NT.HouseVillageNpc, ("Buy", 1)) };
        // Each of the task NPC's choices takes the task with that reward.
        foreach (var item in gm.npcTempList[0].GetComponentsInChildren<NPCItemManage>()) item.ItemName = item.name;
        Child(gm.npcTempList[2], "Weapon", 0.3f); // the hired mercenary swings it
        gm.npcTempList[3].GetComponent<NPC>().Set("distance_EndDialog", 1f);
        Add<HouseVillager>(gm.npcTempList[5], "hangingObj", Child(gm.npcTempList[5], "Hanging", 0, 0.5f), "dropClasses", new List<DropClass> { Dc("GiveKnife", 1) });

        T Enemy<T>(string name, float hp, float drop, DropClass[] loot, params object[] f) where T : SoldierBase => Add<T>(Temp(name, -0.3f, "Enemy", "Enemy"),
            new object[] { "enemyName", name, "enemyShowName", name, "hP", hp, "maxhP", hp, "DropValue", drop, "dropClasses", loot.Prepend(Dc("Star", 30)).ToList() }.Concat(f).ToArray());
        GameObject Eye(Component owner)
        {
            var eye = Child(owner.gameObject, "Eye", 0, 0.1f);
            Add<Eyes>(eye, "eyeballObj", Child(eye, "Eyeball"), "isSetEyeBall", true);
            return eye;
        }
        var sir = Enemy<SoldierSir>("SoldierSir", 1, 3, new[] { Dc("Bomb", 50) }, "power", 0.5f);
        sir.ani = sir.gameObject.AddComponent<Animator>();
        sir.CautionScope = 1.5f;
        Eye(sir);
        var guard = Enemy<SoldierGuard>("SoldierGuard", 5, 5, new[] { Dc("GiveStellArmorShield", 100), Dc("TaskNpc", 100) });
        guard.transform.localScale = Vector3.one * 0.1f; // grows to the 0.2 its phase 2 tweens to
        guard.GetComponent<CircleCollider2D>().radius = 3;
        guard.EyeObj = Eye(guard);
        guard.eyeball1Obj = guard.EyeObj.transform.GetChild(0).gameObject;
        // Beyond its CautionScope the boss stands still, so a steered MeteorSword (reach 3.6) can wear it down.
        var boss = Enemy<SoldierBoss>("SoldierBoss", 20, 30, new[] { Dc("GiveSnailSword", 100), Dc("Soldier", 100) }, "CautionScope", 3f, "MoveTime", 2f, "mask", (LayerMask)LayerMask.GetMask("Player", "Wall"), "enemyMask", (LayerMask)LayerMask.GetMask("Enemy"));
        boss.FistObjs = new[] { -1, 1 }.Select(s => { var f = Child(boss.gameObject, "Fist", 0.5f * s); f.AddComponent<ParticleSystem>(); return f; }).ToArray();
        boss.LasterLineObj = Kit.Obj("Laser", boss.transform);
        boss.LasterLineObj.AddComponent<LineRenderer>();
        gm.EnemyTempList = new List<GameObject> { Enemy<Soldier>("Soldier", 2, 1, new[] { Dc("AddHearth", 50), Dc("Die", 100) }).gameObject, sir.gameObject, guard.gameObject, boss.gameObject };

        gm.effectTempList = System.Enum.GetValues(typeof(Effect.EffectTypeEnum)).Cast<Effect.EffectTypeEnum>()
            .Select(t => Add<Effect>(Temp(t.ToString()), "effectType", t, "destoryTime", 1f).gameObject).ToList();
        gm.magicCircleTempList = new List<GameObject> { Add<MagicCircle>(Temp("SlowCircle", 0.6f), "magicType", MagicCircle.MagicTypeEnum.Slow, "targetColor", new Color(0.3f, 0.3f, 1, 1)).gameObject };
        gm.crops = new List<Crop> {
            new Crop { CropType = Crop.CropTypeEnum.Coffee, CropName = "咖啡", SpeedEffect = 1.5f, Probaility = 50, MatureTime = 3, EffectTime = 10, cropSprite = Kit.Sprite("Coffee") },
            new Crop { CropType = Crop.CropTypeEnum.Datura, CropName = "曼陀罗", IsCameraEx = true, Probaility = 50, MatureTime = 3, EffectTime = 10, cropSprite = Kit.Sprite("Datura") },
            new Crop { CropType = Crop.CropTypeEnum.PlumBlossom, CropName = "梅花", HarmEffect = 2, Probaility = 50, MatureTime = 3, EffectTime = 10, cropSprite = Kit.Sprite("PlumBlossom") } };
        gm.trails = new List<GameObject> { Add<Trail>(Temp("bloodTrail", 0.2f), "trailName", "bloodTrail", "destoryTime", 3f, "harm", 0.25f,
            "bulletTypeEnum", Bullet.BulletTypeEnum.Bleed, "harmInterval", 0.5f, "color", Color.red).gameObject };
    }

    /// <summary>
    /// Things to play with, 2.2 apart from where the hero starts (outside the levels' range, where
    /// holes fall), in units of 2.2 (x, y): west the dialog NPC (-1,0), the Laster beam (-2, ±0.7), the
    /// AutoLaster beam (-3, ±0.7) and the cropland (-4,0); north the task NPC (0,1), the luck NPC (0,2)
    /// and the CompleteDoor (0,4); south the CrossCompleteDoor (0,-1), the robber (0,-2), the villager
    /// (0,-3) and a transfer door (0,-4) whose partner is at (-2,2); the chest at (-2,-2) with its guard
    /// above, the turret at (-3,-3) and walls at (-3,-2), (-1,-3), (-1,3). On the path grid (the level's
    /// range, in world units): the mercenary at (-2.5, 2.2), a Soldier at (0.5, -2.2) and a SoldierSir
    /// at (3.75, 1.6), below level 1's rocks.
    /// </summary>
    static void BattlePlaced()
    {
        var gm = GameManage.Instance;
        var o = gm.player.transform.position;
        const float s = 2.2f;
        GameObject Thing(string name, float x, float y, string tag = null, string layer = null)
        {
            var g = Kit.Obj(name, null, o + new Vector3(x, y) * s, tag);
            g.Renderer();
            if (layer != null) g.Layer(layer);
            return g;
        }
        GameObject Spawn(List<GameObject> temps, string name, float x, float y, string parent, bool onGrid = false)
        {
            var at = onGrid ? new Vector3(x, y) : o + new Vector3(x, y) * s;
            var g = Object.Instantiate(temps.Find(t => t.name == name), at, Quaternion.identity, GameObject.Find(parent).transform);
            g.name = name;
            return g;
        }
        GameObject Beam(GameObject owner) { var b = Kit.Obj("Beam", owner.transform); b.AddComponent<LineRenderer>(); return b; }

        foreach (var (name, x, y) in new[] { ("DialogNpc", -1, 0), ("TaskNpc", 0, 1), ("LuckNpc", 0, 2), ("RobberMan", 0, -2), ("HouseVillageNpc", 0, -3) })
            Spawn(gm.npcTempList, name, x, y, "NPCs");
        Spawn(gm.npcTempList, "MercenaryMan", -2.5f, 2.2f, "NPCs", true);
        Spawn(gm.EnemyTempList, "Soldier", 0.5f, -2.2f, "Enemys", true);
        Spawn(gm.EnemyTempList, "SoldierSir", 3.75f, 1.6f, "Enemys", true);

        var laster = Thing("Laster", -2, 0.7f).AddComponent<Laster>();
        laster.mask = LayerMask.GetMask("Player", "Wall");
        laster.lineObj = Beam(laster.gameObject);
        laster.Receivepoint = Thing("LasterEnd", -2, -0.7f);
        // AutoLasters find each other on a layer of their own, then beam at the hero between them.
        int traps = 1 << Host.Layer("Trap");
        foreach (var y in new[] { -0.7f, 0.7f })
        {
            var a = Thing("AutoLaster", -3, y, null, "Trap");
            a.Circle(0.2f);
            a.AddComponent<AutoLaster>().Set("mask", (LayerMask)traps).Set("playermask", (LayerMask)LayerMask.GetMask("Player")).lineObj = Beam(a);
        }

        var land = Thing("Cropland", -4, 0);
        land.Box(1.2f, 1.2f, true);
        var crop = land.AddComponent<Cropland>();
        crop.ex_Mature = land.AddComponent<ParticleSystem>();
        crop.cropObjs = new[] { -0.3f, 0.3f }.Select(x => { var c = Kit.Obj("Crop", land.transform, new Vector3(x, 0)); Child(c, "Head"); return c; }).ToArray();

        var chest = Thing("Chest", -2, -2);
        chest.Box(0.6f, 0.5f);
        chest.AddComponent<Chest>().Set("OpenSprite", Kit.Sprite("ChestOpen")).Set("dropClasses", new List<DropClass> { Dc("GiveKnife", 100), Dc("AddHearthBuffer", 100), Dc("FireRune", 100) })
            .rayObj = Child(chest, "Ray");
        Spawn(gm.EnemyTempList, "SoldierGuard", -2, -1.3f, "Enemys").GetComponent<SoldierGuard>().GuardItemObj = chest;

        // Standing in a door casts spell 0, then carries the hero to its partner.
        var doors = new[] { (0, -4), (-2, 2) }.Select(p =>
        {
            var d = Thing("TransferDoor", p.Item1, p.Item2);
            d.Circle(0.4f);
            d.AddComponent<TransferDoor>().gameObjects = new[] { Child(d, "Swirl") };
            return d;
        }).ToArray();
        doors[0].GetComponent<TransferDoor>().cpObj = doors[1];
        doors[1].GetComponent<TransferDoor>().cpObj = doors[0];
        Object.FindObjectOfType<TransferDoorManage>().TransferDoorCp = doors.Select(d => d.transform).ToArray();

        Thing("CompleteDoor", 0, 4, "CompleteDoor", "CompleteDoor").Box(1, 1, true);
        Thing("CrossCompleteDoor", 0, -1).Box(1, 1, true);
        var turret = Thing("Turret", -3, -3).AddComponent<Shooter>();
        turret.bulletTemplate = gm.bulletTemps[1];
        turret.direcSpeed = 60;
        foreach (var (x, y) in new[] { (-3, -2), (-1, -3), (-1, 3) }) Thing("Wall", x, y, "Wall", "Wall").Box(2, 0.4f);
    }
}
