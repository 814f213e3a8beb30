// J26–J29, J32: level end, settlement, notices, mini map, copies.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndTests
{
    static string Txt(string name) => Play.Text(name);
    static bool[] Lit() => new[] { 1, 2, 3 }.Select(i => Play.Find<Image>("SettlementStar" + i).color.b < 0.5f).ToArray(); // yellow
    static int Count(string prefix) => Host.SceneObjects.Count(g => g.activeInHierarchy && g.name.StartsWith(prefix));
    static string[] Record(string id) => MapSceneSqlControl.Instance.GetBattleInfoData(id, "");

    [Fact]
    public void J26_LevelEnd()
    {
        Play.Battle(1);
        Play.Do("key D 1", "key S 2.2", "key A 0.3", "key D 0.3", "key A 0.3"); // into the CrossCompleteDoor twice
        Assert.Equal(1, Count("SoldierBoss"));
        Play.Do("key D 0.3", "key W 11", "key A 0.5", "wait 2.5");               // the CompleteDoor, boss alive
        Assert.False(Play.Shown("SettlementPanel"));
        Assert.False(Play.Shown("CastingBar"));
    }

    /// <summary>
    /// From a fresh save: the tasks for the PhoenixSword and the chest armor, stars, the MeteorSword
    /// from the altar, the Soldier shot, the boss brought and shot below half from beyond its reach,
    /// its phase 2 watched from off the path grid up to its slow circle, its two lasers dodged, the
    /// boss shot, the robber refused and shot, the guard shot for the shield and the task NPC it
    /// frees, whose timed task the robber's stars fill for the head armor, the SoldierSir shot in all
    /// three pieces, the Soldier the boss left and its lost heart, then the CompleteDoor: every enemy
    /// dead and no heart lost to a blow, so level 2 opens.
    /// </summary>
    [Fact]
    public void J27_WinLevelOneFromAFreshSave()
    {
        Play.Battle(1);
        Play.Do("key W 1.7", "click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "wait 0.1"); // the kill task
        Play.Walk(-5.2f, 1.3f);                                                 // and the 5-star task
        Play.Walk(new Vector2(-6, 0.5f), new Vector2(-4, -1.2f), Play.Stars[0], Play.Stars[1], new Vector2(2, 0.5f), Play.Stars[2], Play.Stars[3], Play.Stars[4]);
        Assert.Equal("15", Txt("StarText"));
        Play.Walk(3.6f, -2.44f);
        var soldier = Play.Find<Soldier>("Soldier").transform;                 // within 5 of the hero it paces to and fro
        Vector3 from = soldier.position; float far = 0, back = 9;
        for (int i = 0; i < 90; i++) { Play.Do("wait 0.0167"); far = Mathf.Max(far, (soldier.position - from).magnitude); if (i > 30) back = Mathf.Min(back, (soldier.position - from).magnitude); }
        Assert.InRange(far, 0.2f, 0.6f); Assert.InRange(back, 0, 0.1f);
        Play.Do("click CheckRuneControl StartDrag", "drag CheckRuneControl 0 190", "release CheckRuneControl", "click CheckRuneControl EndDrap", "wait 1");
        Assert.Equal("流星剑", Txt("RuneName"));
        Play.Do("click CheckRuneControl OnClickConsume", "wait 0.2");
        Assert.True(GameManage.Instance.WeaponControl.activeSelf);             // the skill stick shows: it aims the MeteorSword
        Play.Aim(0.5f, -2.1f); Play.Do("wait 5");                              // the pacing Soldier; its lost heart lies off the way

        Play.Walk(new Vector2(3.6f, -0.9f), new Vector2(2, 0.5f), new Vector2(-4.5f, 1), new Vector2(-5, -1.2f), new Vector2(-6, -2.2f)); // the CrossCompleteDoor brings the boss
        var boss = Play.Find<SoldierBoss>("SoldierBoss(Clone)");
        Play.Walk(new Vector2(-4.5f, 1), new Vector2(-0.3f, 2), new Vector2(0.6f, 3.2f)); // 3.26 away, off the grid
        Play.Aim(3, 1); Play.Do("wait 5.5", "release SkillControl", "wait 3");
        Assert.Equal(2, boss.Step);
        Assert.All(boss.FistObjs, f => Assert.True(f.GetComponent<ParticleSystem>().isPlaying));
        Play.Walk(new Vector2(0.6f, 4.4f), new Vector2(3.9f, 4.4f));           // round above its reach
        Play.Do("drag PlayerControl 0 -50", "wait 0.7", "release PlayerControl"); // into it, still off the grid
        int lasers = 0;                                                         // each laser starts at the hero, who steps quickly round against its sweep
        for (int i = 0; i < 600 && !Play.Shown("SlowCircle(Clone)"); i++)
        {
            Play.Do("wait 0.05");
            if (!Play.Shown("Laser")) continue;
            lasers++; Dodge(boss.transform.position);
            for (int j = 0; j < 100 && Play.Shown("Laser"); j++) Play.Do("wait 0.05");
        }
        Assert.Equal(2, lasers);
        Assert.True(Play.Shown("SlowCircle(Clone)"));                          // laid where the hero stands: slowed, with its buff
        Assert.Contains("SlowMagic", Buffers());
        Assert.Equal(2 / 3f, GameManage.Instance.player.MoveSpeed, 3);
        Play.Aim(3, 1); Play.Do("wait 8");
        Assert.False(Play.Shown("SlowCircle(Clone)") || Buffers().Contains("SlowMagic")); // expired after 5 s
        Assert.Equal(1f, GameManage.Instance.player.MoveSpeed, 3);
        Assert.True(boss == null);                                              // it leaves stars worth 30 (27 + 3) and its drops
        Assert.Contains(Play.Kids("Stars"), g => g.name == "star27(Clone)");
        Assert.NotNull(Drop("GiveSnailSword")); Assert.NotNull(Drop("Soldier"));
        Play.Aim(1.79f, 4.09f); Play.Do("wait 2");                              // a soldier it called
        Assert.Equal("任务完成", Txt("TaskItemBtn"));                           // two kills, five stars
        Play.Do("click TaskItem(Clone) OnClickTaskButton", "wait 0.1", "click TaskItem(Clone) OnClickTaskButton", "wait 0.1");
        Assert.Equal(new[] { "MeteorSword", "PhoenixSword" }, WeaponManage.Instance.weaponList.Select(w => w.GetComponent<Weapon>().WeaponName));

        Play.Walk(new Vector2(1, 0.8f), new Vector2(-4.5f, 0.8f), new Vector2(-4.5f, -2.5f), new Vector2(-6, -3.9f)); // the robber, refused
        Play.Do("click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "wait 0.1");
        var robber = GameObject.Find("RobberMan");
        Play.Walk(new Vector2(-5.6f, -5.3f), new Vector2(-4, -5.3f));
        Assert.Equal("Enemy", robber.tag);
        Play.Aim(-6, -4.4f);
        for (int i = 0; i < 30 && robber != null; i++) Play.Do("wait 1");
        Assert.True(robber == null);                                            // it leaves stars worth 20 (9, 9, 1, 1)
        Play.Walk(new Vector2(-4.5f, -2.5f), new Vector2(-8, -2.2f), new Vector2(-8, -2.86f));
        Play.Aim(-10.4f, -2.86f); Play.Do("wait 5");                            // the guard
        var npcDrop = Drop("TaskNpc").Value;                                    // taken from below, the task NPC stands clear of the Laster's beam
        Play.Walk(new Vector2(npcDrop.x, npcDrop.y - 0.9f), new Vector2(npcDrop.x, npcDrop.y - 0.43f));
        var npc = GameObject.Find("TaskNpc(Clone)").transform.position;
        Play.Walk(npc.x - 0.5f, npc.y);
        Play.Do("click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "wait 0.1");
        Play.Walk(npc.x - 0.8f, npc.y - 0.9f);                                  // 15 stars in 10 s for the head armor
        Assert.Equal("收集Star15", Txt("TaskTitle"));
        foreach (var star in Play.Kids("Stars").Where(g => g.name == "star9(Clone)").Select(g => g.transform.position).ToList()) Play.Walk(star.x, star.y);
        Play.Do("click TaskItem(Clone) OnClickTaskButton", "wait 0.1");
        if (Drop("GiveStellArmorShield") is Vector3 shield) Play.Walk(shield.x, shield.y); // unless picked up on the way
        Assert.Equal(new[] { "StellArmorChest", "StellArmorHead", "StellArmorShield" }, Armor());

        Play.Walk(new Vector2(-4.5f, -2.5f), new Vector2(-4.5f, 1), new Vector2(-0.3f, 2), new Vector2(0.6f, 3.2f), new Vector2(1.2f, 3.2f));
        var sir = Play.Find<SoldierSir>("SoldierSir");
        Play.Aim(3.75f, 1.6f); Play.Do("wait 3");                               // the SoldierSir under the rocks, in all three pieces: the bullets fly on
        Assert.True(sir == null);
        Assert.Equal(3, Armor().Count());
        var left = Drop("Soldier").Value; Play.Walk(left.x, left.y);           // the Soldier the boss left: it comes beside the hero
        if (Play.Kids("Enemys").LastOrDefault() is GameObject s) { Play.Aim(s.transform.position.x, s.transform.position.y); Play.Do("wait 2"); }
        if (Drop("Die") is Vector3 die && (die - Play.Hero).magnitude < 2) Play.Walk(die.x, die.y); // its lost heart, unless picked up as it fell
        Play.Do("wait 0.6");
        Assert.Empty(WeaponManage.Instance.weaponList);                         // a lost heart takes the weapons
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Play.Walk(new Vector2(1.2f, 2), new Vector2(-0.3f, 2), new Vector2(-4.5f, 1), new Vector2(-4.5f, -1), new Vector2(-7.5f, -1), new Vector2(-7.5f, 5), new Vector2(-6.4f, 7.2f), new Vector2(-6, 8.8f));
        Play.Do("wait 5");
        var collected = Txt("CollectNum");                                      // 15, 20 and 30, and any the others dropped on the way
        Assert.InRange(int.Parse(collected), 35, 100);
        Assert.Equal(new[] { "完成", "9", "0" }, new[] { "TitleText", "KillNum", "DieNum" }.Select(Txt));
        Assert.Equal(new[] { true, false, true }, Lit());
        Assert.Equal(new[] { "1", "0", "1", "1" }, Record("B1").Skip(1));     // AllDie, Peace, NoInjury, CompleteNum

        Play.Do("click FinalSettlement OnClickBackBtn", "click Level1 OnClickIcon");
        Assert.Equal("完成关卡次数：1", Txt("CompleteText"));
        Assert.Equal(new[] { "全歼\nx1", "和平", "无伤\nx1" }, new[] { 0, 1, 2 }.Select(i => Txt("HonorText" + i)));
        Assert.Equal(new[] { "森林", "城堡" }, new[] { Txt("LevelName2"), Txt("LevelName3") }); // 2 medals; level 1 done
        Play.Do("click MainGame OnClickBackMain", "click MainGame OnClickGloryShowRoomButton");
        Assert.Equal(new[] { "收集x" + collected, "击杀x1", "击杀x1", "完成x1" }, new[] { "StarText", "SoldierGuardText", "SoldierBoss1Text", "RobberText" }.Select(Txt));
        Play.Do("click MainGame OnClickBackMain", "click MainGame OnClickBeginAdventureMode", "click Level2 OnClickIcon", "click PlaceInfo OnClickBeginBattle", "wait 0.1");
        Assert.Equal((2, "B2"), (LevelManage.Instance.CurrLevel, LevelManage.Instance.BattleId)); // level 2 starts its own map
        Assert.Equal(new[] { false, true, false }, LevelManage.Instance.TileMapLevels.Select(l => l.activeSelf));
    }
    /// <summary>The moment its laser's line shows, the hero steps quickly round the boss against the beam's sweep.</summary>
    static void Dodge(Vector3 boss)
    {
        var r = Play.Hero - boss;
        var t = new Vector2(-r.y, r.x).normalized;
        var key = Mathf.Abs(t.x) > Mathf.Abs(t.y) ? (t.x > 0 ? "D" : "A") : (t.y > 0 ? "W" : "S");
        Play.Do(FormattableString.Invariant($"drag PlayerControl {t.x * 50} {t.y * 50}"), $"key {key} 0.3", "release PlayerControl");
    }
    /// <summary>Where the drop of that name nearest the hero lies, if there is one.</summary>
    static Vector3? Drop(string name) => Play.Kids("Items").Where(g => g.GetComponent<DropItem>()?.Drop.DropName == name)
        .Select(g => (Vector3?)g.transform.position).OrderBy(p => (p.Value - Play.Hero).magnitude).FirstOrDefault();
    static IEnumerable<string> Armor() => WeaponManage.Instance.weaponDefenseList.Select(w => w.GetComponent<Weapon>().WeaponName).OrderBy(n => n);
    static IEnumerable<string> Buffers() => Play.BufferItems.Select(b => b.Buffer.BufferID);

    [Fact]
    public void J27_PeaceAndEnemiesLeft()
    {
        // Completed with no kills: Peace and NoInjury, no AllDie; stars 1 and 2 lit.
        Play.Battle(1);
        Play.Find<FinalSettlement>("FinalSettlement").SetFinalSettlement(true);
        Play.Do("wait 3");
        Assert.Equal(new[] { "0", "1", "1", "1" }, Record("B1").Skip(1));
        Assert.Equal(new[] { true, true, false }, Lit());

        // Completed with a kill and enemies left: no AllDie, and its star stays dark.
        Play.Battle(1);
        GameStatistics.Instance.SomethingDie("Soldier", "Enemy", "player");
        Play.Find<FinalSettlement>("FinalSettlement").SetFinalSettlement(true);
        Play.Do("wait 3");
        Assert.Equal(new[] { "0", "0", "1", "1" }, Record("B1").Skip(1));
        Assert.Equal(new[] { true, false, false }, Lit());
    }

    [Fact]
    public void J28_Notices()
    {
        Play.Battle(1);
        Play.Do("key W 1.8", "click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "key S 0.3", "key W 0.3"); // the task taken: a notice
        var notice = SystemNotice.Instance;
        notice.ShowSystemNotice("甲");
        notice.ShowSystemNotice("乙");
        var text = Play.Find<Text>("NoticeText");
        var shown = new List<(string text, float at)>();
        float top = 0, brightest = 0;
        for (int i = 0; i < 110; i++)
        {
            if (shown.Count == 0 || shown[^1].text != text.text) shown.Add((text.text, Time.time));
            top = Mathf.Max(top, text.rectTransform.localPosition.y);
            brightest = Mathf.Max(brightest, text.color.a);
            Play.Do("wait 0.1");
        }
        Assert.Equal(new[] { "任务领取成功！", "甲", "乙" }, shown.Select(s => s.text));
        Assert.InRange(shown[2].at - shown[1].at, 2.9f, 3.2f);                  // 0.5 rise, 2 hold, 0.5 rise
        Assert.Equal(100, top, 1);
        Assert.Equal(1, brightest, 2);
        Assert.Equal(0, text.color.a, 2);                                        // all faded, the panel too
        Assert.Equal(0, Play.Find<Image>("SystemNotice").color.a, 2);
    }

    [Fact]
    public void J29_MiniMap()
    {
        Play.Battle(1);
        var map = Play.Find<Transform>("MapCamera");
        var hero = Play.Find<Transform>("player");
        Play.Do("click MiniMap ShowMiniMap", "key D 1", "drag PlayerControl 0 100", "wait 1", "release PlayerControl");
        Assert.True(Play.Shown("MiniMapPanel"));
        Assert.Equal(1, map.position.x, 1);                                     // the map camera pans
        Assert.Equal(0, hero.position.y, 2);                                    // the stick does nothing
        Play.Do("click MiniMap set_IsShowPanel false", "key D 1", "drag PlayerControl 0 100", "wait 1", "release PlayerControl");
        Assert.False(Play.Shown("MiniMapPanel"));
        Assert.Equal(1, map.position.x, 1);
        Assert.InRange(hero.position.y, 0.9f, 1.1f);
    }

    public class Inner { public int N; public string S; }
    public class Holder { public Inner[] Items; }
    public class NoDefault { public NoDefault(int n) { } }
    public class Outer { public int A; public string B; public Inner In; public NoDefault Ctor; private int p = 1; public int P => p; public void SetP(int v) => p = v; }

    [Fact]
    public void J32_Copies()
    {
        // The game's use: a statistic seen for the first time is inserted from copies of the table's
        // defaults, so every new row still starts from them.
        Play.Battle(1);
        var sql = MapSceneSqlControl.Instance;
        sql.SaveGameStatistics("A", 2); sql.SaveGameStatistics("B", 3); sql.SaveGameStatistics("A", 1);
        var rows = sql.GetGameStatisticsByType("Item");
        Assert.Equal(new[] { "3", "3" }, new[] { "A", "B" }.Select(n => (string)rows.Select($"Name = '{n}'").Single()["Num"]));

        var src = new Outer { A = 1, B = "b", In = new Inner { N = 2, S = "s" } };
        src.SetP(7);
        var deep = CloneHelper.DeepCopy(src);                                   // every field, private too
        Assert.Equal((1, "b", 2, "s", 7), (deep.A, deep.B, deep.In.N, deep.In.S, deep.P));
        Assert.NotSame(src.In, deep.In);
        var clone = (Outer)CloneHelper.Clone(src);                              // public fields only
        Assert.Equal((1, "b", 2, 1), (clone.A, clone.B, clone.In.N, clone.P));
        Assert.NotSame(src.In, clone.In);

        var list = new List<Inner> { new Inner { N = 5 } };
        var xml = CloneHelper.DeepCopyByXmlSeri(list);
        var copied = new List<Inner>();
        CloneHelper.Copy(copied, list);
        Assert.All(new[] { xml, copied }, l => { Assert.Equal(5, l.Single().N); Assert.NotSame(list[0], l[0]); });

        var key = new Inner { N = 1 };
        var dict = new Dictionary<Inner, Inner> { [key] = new Inner { N = 2 } };
        var dst = new Dictionary<Inner, Inner>();
        CloneHelper.Copy(dst, dict);                                            // keys and values both cloned
        Assert.Equal((1, 2), (dst.Keys.Single().N, dst.Values.Single().N));
        Assert.False(dst.ContainsKey(key));
        // Lists, dictionaries and arrays copied field by field: each element is copied in turn.
        var deepList = CloneHelper.DeepCopy(new List<Inner> { new Inner { N = 3 } });
        deepList.Add(new Inner { N = 4 });
        Assert.Equal(new[] { 3, 4 }, deepList.Select(i => i.N));
        var names = new Dictionary<string, int> { ["x"] = 1, ["y"] = 2 };
        Assert.Equal(new[] { "x", "y" }, names.Keys);                           // its comparer and key view can't be made anew
        var namesCopy = CloneHelper.DeepCopy(names);
        names["x"] = 9;
        Assert.Equal(new[] { ("x", 1), ("y", 2) }, namesCopy.Select(e => (e.Key, e.Value)));
        Assert.Throws<MissingMethodException>(() => CloneHelper.DeepCopy(new Outer { Ctor = new NoDefault(1) })); // a public field it cannot copy is no silent gap
        var withArray = (Holder)CloneHelper.Clone(new Holder { Items = new[] { new Inner { N = 6 } } });
        Assert.Equal(6, withArray.Items.Single().N);
        var plain = new Dictionary<string, Inner> { ["k"] = null };
        var dst2 = new Dictionary<string, Inner>();
        CloneHelper.Copy(dst2, plain);                                          // a null value is kept as is
        Assert.Null(dst2["k"]);
    }
}
