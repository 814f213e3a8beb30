// J17–J21: chests and drops, altar and runes, NPCs, tasks, lottery.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using RT = RewardManage.RewardType;

public class ItemTests
{
    static int Stars => UIScoreShow.Instance.StarNum;

    /// <summary>A drop of this kind falls on the hero, who picks it up.</summary>
    static void Pick(RT type, string id)
    {
        if (!GameManage.Instance.dropBook.Exists(d => d.DropName == id)) GameManage.Instance.dropBook.Add(new Drop { RewardType = type, DropName = id });
        DropManage.Instance.CreateDropItem(id, Hero, true);
        Play.Do("wait 0.1");
        Assert.Empty(GameObject.Find("Items").GetComponentsInChildren<DropItem>());
    }

    [Fact]
    public void DropsGiveEveryRewardKind()
    {
        Play.Battle();
        var w = WeaponManage.Instance;
        var hearts = UIScoreShow.Instance.HeartNum;
        Pick(RT.Title, "Title");
        var npcs = Count("NPCs");
        Pick(RT.CreateNpc, "TaskNpc"); Assert.Equal(npcs + 1, Count("NPCs"));
        Pick(RT.Give, "Star"); Assert.Equal(1, Stars);
        Pick(RT.Give, "GiveKnife"); Pick(RT.Give, "Dagger"); Pick(RT.Give, "GiveSnailSword"); Pick(RT.Give, "GiveMeteorSword"); Pick(RT.Give, "GivePhoenixSword");
        Assert.Equal(new[] { "Knife", "Knife", "SnailSword", "MeteorSword", "PhoenixSword" }, w.weaponList.Select(x => x.GetComponent<Weapon>().WeaponName));
        Pick(RT.Give, "SetKnifeCreateBomb");
        Assert.All(w.weaponList, x => Assert.True(x.GetComponent<Weapon>().IscreateBomb));
        Pick(RT.Give, "GiveStellArmorChest"); Pick(RT.Give, "GiveStellArmorHead"); Pick(RT.Give, "GiveStellArmorShield"); Pick(RT.Give, "AddDefense");
        Assert.Equal(4, w.weaponDefenseList.Count);
        Assert.True(GameObject.Find("ArmorPanel") != null);
        Pick(RT.Give, "AddHearth"); Assert.Equal(hearts + 1, UIScoreShow.Instance.HeartNum);
        Pick(RT.Give, "Die"); Assert.Equal(hearts, UIScoreShow.Instance.HeartNum);
        Pick(RT.Give, "AddHearthBuffer"); Assert.Equal(1, Count("BufferItemGrid"));
        Pick(RT.Give, "Bomb"); Assert.Equal(1, Count("Bombs"));
        Pick(RT.Rune, "FireRune"); Assert.Contains("[RuneItem(Clone)] FireRune", Play.Do("show"));
        Pick(RT.Rune, "NoSuchRune"); Assert.Equal(1, Count("RuneItemGrid"));
        DropManage.Instance.CreateDropItem("Soldier", Hero, true);               // last, as it may walk into the hero
        GameObject soldier = null;
        for (int i = 0; i < 6 && soldier == null; i++) { Host.Frame(); soldier = GameObject.Find("Soldier(Clone)"); }
        Assert.True((soldier.transform.position - Hero).magnitude < 1.5f);
    }

    [Fact]
    public void J18_AltarAndRunes()
    {
        Play.Battle();
        var altar = Play.Find<Altar>("Altar(Clone)");
        var p = altar.transform.position;
        Walk(Play.ToAltar.SkipLast(1).Append(Play.Stars[2]).ToArray()); // the first star and a 1-star by the altar
        Assert.Equal(2, Stars);
        Walk(p.x, p.y, -0.5f); // 0.15 s on it, then 0.5 s
        Assert.Equal("祈祷", Text("SpellName")); // the cast bar of spell 1
        Assert.Null(GameObject.Find("CheckRuneControl"));
        Play.Do("wait 0.5");
        Assert.Null(GameObject.Find("CastingBar"));
        Assert.Equal("生命", Text("RuneName")); // the panel opens on the first rune, the one on the centre line
        Play.Do("click CheckRuneControl OnClickConsume"); // 2 stars for 3
        Assert.Equal("祈祷未得到反馈，信仰不足！", Text("NoticeText"));
        Assert.Equal((2, 1), (Stars, altar.UseTimes));
        Walk(p.x + 1.5f, p.y); // leaving closes the panel
        Assert.Null(GameObject.Find("CheckRuneControl"));
        Walk(p.x, p.y, -0.5f); // back on it: the cast starts again from empty
        Assert.NotNull(GameObject.Find("CastingBar"));
        Assert.Null(GameObject.Find("CheckRuneControl"));
        Play.Do("wait 0.5");
        Play.Do("click CheckRuneControl StartDrag", "drag CheckRuneControl 0 250", "release CheckRuneControl", "click CheckRuneControl EndDrap", "wait 1");
        Assert.Equal("护卫", Text("RuneName"));
        Assert.Equal("X2", Text("RuneConsume"));
        Assert.Equal(240, GameManage.Instance.checkRuneControl.choosePanel.anchoredPosition.y, 0); // eased onto the line
        Play.Do("click CheckRuneControl OnClickConsume");
        Assert.Equal(0, Stars);
        Assert.NotNull(GameObject.Find("Guard(Clone)")); // a piece of armor
        Assert.Equal("Guard", Assert.Single(WeaponManage.Instance.weaponDefenseList).GetComponent<Weapon>().WeaponName);
        Assert.Equal(0, altar.UseTimes);
        Assert.Null(GameObject.Find("CheckRuneControl"));
        Assert.Equal(Color.gray, altar.GetComponent<SpriteRenderer>().color);
        // A battle of its own: 重生 for one star, then a fall into a hole brings the hero back at the altar.
        Play.Battle();
        Walk(Play.ToAltar); // with its one star, onto the altar
        Play.Do("wait 0.5", "click CheckRuneControl StartDrag", "drag CheckRuneControl 0 70", "release CheckRuneControl", "click CheckRuneControl EndDrap", "wait 1", "click CheckRuneControl OnClickConsume");
        Assert.Equal(0, Stars);
        Walk(1.26f, -0.4f);
        Play.Do("wait 2");
        Assert.Equal(p, Hero);
    }

    static void Talk(string npc)
    {
        Assert.Equal("你好，旅行者！", Text("DialogText"));
        Play.Do("click NpcDialog OnClickDialogBtn");
        Assert.Equal("走到我下面的物品上做选择。", Text("DialogText"));
        Play.Do("click NpcDialog OnClickDialogBtn"); // past the last line: closed, the choices show
        Assert.Null(GameObject.Find("NpcDialog"));
    }
    static SpeakDialog Bubble(GameObject npc) => GameObject.Find("SpeakDialogGrid").GetComponentsInChildren<SpeakDialog>().Single(b => b.followObj == npc);

    /// <summary>The hero is put beside the NPC, talks it through and is put on its choice.</summary>
    static void Choose(string npc, string item, int stars)
    {
        var g = GameObject.Find(npc);
        GameManage.Instance.player.GetStar(stars);
        GameManage.Instance.player.transform.position = g.transform.position + new Vector3(0, 0.5f);
        Play.Do("wait 0.1");
        Talk(npc);
        GameManage.Instance.player.transform.position = g.transform.Find(item).position;
        Play.Do("wait 0.1");
    }

    [Fact]
    public void NpcsLuckMercenaryRobberVillager()
    {
        Play.Battle();

        Choose("MercenaryMan", "Hire", 0); // no stars: refused, the choice stays
        Assert.Equal("没钱就赶快走开！", Bubble(GameObject.Find("MercenaryMan")).GetComponentInChildren<Text>().text);
        Assert.Null(GameObject.Find("MercenaryMan").GetComponent<Mercenary>());

        var robber = GameObject.Find("RobberMan");
        Choose("RobberMan", "Pay", 1);
        Assert.Equal(0, Stars);
        Assert.Equal("算你识相！", Bubble(robber).GetComponentInChildren<Text>().text);
        Play.Do("wait 1.1");
        Assert.True(robber == null);
        Assert.DoesNotContain("ControlArea", Play.Do("show"));                  // it leaves no control area behind

        var v = GameObject.Find("HouseVillageNpc");
        var knives = WeaponManage.Instance.weaponList.Count;
        Choose("HouseVillageNpc", "Buy", 1);
        Play.Do("wait 0.5");
        Assert.Equal(Color.clear, v.transform.Find("Hanging").GetComponent<SpriteRenderer>().color);
        var drop = GameObject.Find("Items").GetComponentInChildren<DropItem>(); // gone if it scattered onto the hero
        if (drop != null) GameManage.Instance.player.transform.position = drop.transform.position;
        Play.Do("wait 0.1");
        Assert.Equal(knives + 1, WeaponManage.Instance.weaponList.Count); // its hanging dagger, picked up
    }

    [Fact]
    public void J19_MercenaryHiredFightsNearTheHeroAndLeaves()
    {
        Play.Battle();
        Walk(new Vector2(-4, -1.2f), Play.Stars[0], new Vector2(-2.5f, 1.75f)); // a star, then a bump into the mercenary
        Play.Do("click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "wait 0.1");
        Walk(-2.5f, 1.3f);                                                      // its choice: hired for the star
        var m = GameObject.Find("MercenaryMan");
        Assert.NotNull(m.GetComponent<Mercenary>());
        Assert.Equal(0, Stars);
        var bubble = Bubble(m);
        Assert.Equal("交给我好了！", bubble.GetComponentInChildren<Text>().text);
        Walk(0.5f, -0.9f);                                                      // by the Soldier: it follows along the path grid and fights it
        var blade = m.transform.Find("Weapon");
        var shouted = false;                                                    // as it picks the Soldier, its 受死！ takes the place of its last words
        Assert.Contains(Enumerable.Range(0, 100), _ => { Play.Do("wait 0.1"); shouted |= GameObject.Find("SpeakDialogGrid").GetComponentsInChildren<SpeakDialog>().Any(b => b.followObj == m && b.GetComponentInChildren<Text>().text == "受死！"); return blade.localEulerAngles.z > 1; });
        Assert.True(shouted);
        Assert.NotEqual(new Vector3(-2.5f, 2.2f), m.transform.position);
        Assert.InRange((m.transform.position + new Vector3(0, 0.4f) - Bubble(m).transform.position).magnitude, 0, 0.05f); // its words follow it
        Play.Do("wait 90");                                                     // its 100 s of hire count the frames it acts
        Assert.True(m != null);
        for (int i = 0; i < 250 && m != null; i++) Play.Do("wait 1");           // longer when, with no enemy left, it idles by the grid's edge, where each step off the grid costs a pause
        Assert.True(m == null);                                                 // its time is up
    }

    [Fact]
    public void RobberUnpaidTurnsHostile()
    {
        Play.Battle();
        var robber = GameObject.Find("RobberMan");
        Choose("RobberMan", "Pay", 0); // cannot pay: as if refused
        Assert.Equal("Enemy", robber.tag);
        Assert.Equal("强盗", robber.GetComponent<SoldierGuard>().EnemyShowName);
        Assert.Equal("小子,敬酒不吃吃罚酒", Bubble(robber).GetComponentInChildren<Text>().text);
        Assert.Null(GameObject.Find("Refuse"));
    }

    [Fact]
    public void J19_J20_TaskNpcAndTasks()
    {
        Play.Battle();
        var npc = GameObject.Find("TaskNpc");
        Assert.Null(GameObject.Find("GiveStellArmorHead"));
        // Bumped from the upper left, the task NPC talks line by line, then shows its choices; the left one is 15 stars in 10 s.
        Walk(new Vector2(-7.3f, 0.5f), new Vector2(-7.3f, 2.2f), new Vector2(-6.5f, 2.2f));
        Talk("TaskNpc");
        Assert.Equal("好了！决定了吗", Bubble(npc).GetComponentInChildren<Text>().text);
        Walk(-6.8f, 1.3f);
        Assert.Equal("任务领取成功！", Text("NoticeText"));
        Assert.Null(GameObject.Find("GiveStellArmorHead"));                     // a choice taken is used up
        Assert.Equal("收集Star15", Text("TaskTitle"));
        Assert.Equal("给与GiveStellArmorHead1个", Text("TaskReward"));
        Walk(new Vector2(-6.8f, 0.5f), new Vector2(-4, -1.2f), Play.Stars[0]);
        Assert.Equal("(1/15)", Text("TaskProgress"));
        Play.Do("click TaskItem(Clone) OnClickTaskButton"); // still running: nothing
        Assert.NotNull(GameObject.Find("TaskItem(Clone)"));
        Play.Do("wait 3");
        Assert.Equal("任务失败", Text("TaskItemBtn"));
        Play.Do("click TaskItem(Clone) OnClickTaskButton", "wait 0.1");         // a failed task is dropped, with no reward
        Assert.Null(GameObject.Find("TaskItem(Clone)"));
        Assert.Empty(WeaponManage.Instance.weaponDefenseList);
        Play.Do("click GameManage OnClickTaskBtn");
        Assert.Null(GameObject.Find("TaskPanel"));
        Assert.Equal("[+]任务", Text("TaskBtnText"));
        Play.Do("click GameManage OnClickTaskBtn");
        Assert.NotNull(GameObject.Find("TaskPanel"));
    }

    [Fact]
    public void TaskKillsCountOnlyTheHerosKillsOfItsTargets()
    {
        Play.Battle();
        GameManage.Instance.GetComponent<TaskManage>().CreateTask("KillSoldiers");
        Play.Do("wait 0.1");
        Assert.Equal("击杀Soldier、等2", Text("TaskTitle"));
        var stats = GameManage.Instance.gameStatistics;
        stats.SomethingDie("Soldier", "Enemy", "player");
        stats.SomethingDie("SoldierSir", "Enemy", "Mercenary"); // not the hero's kill
        stats.SomethingDie("SoldierGuard", "Enemy", "player"); // not a target
        Play.Do("wait 0.1");
        Assert.Equal("(1/2)", Text("TaskProgress"));
    }

    [Fact]
    public void J21_Lottery()
    {
        Play.Battle();
        Walk(new Vector2(-4, -1.2f), Play.Stars[0], Play.Stars[1], new Vector2(2, 0.5f), Play.Stars[2], new Vector2(2, 0.5f), new Vector2(-2.5f, 1), new Vector2(-5, 2.2f), new Vector2(-6, 3.9f)); // 5 stars, then the luck NPC
        Play.Do("click NpcDialog OnClickDialogBtn", "click NpcDialog OnClickDialogBtn", "wait 0.1");
        Assert.NotNull(GameObject.Find("LuckPage"));
        Assert.Equal("星星x5", Play.Find<LuckItem>("LuckStar").itemText.text);
        var luck = GameManage.Instance.GetComponent<LuckManage>();
        Kit.Set(luck, "stopWaitTime", 0.1f); // a short spin
        Play.Do("click GameManage OnClickBegin");
        Assert.Equal(0, Stars);
        var lit = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 30; i++) { Play.Do("wait 0.05"); foreach (var c in GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "LuckCheck")) lit.Add(c.transform.parent.name); }
        Assert.Equal(4, lit.Count); // the highlight went round
        Play.Do("wait 3");
        Assert.Null(GameObject.Find("LuckPage")); // the prize was given and the page closed
        Assert.Equal(4, UIScoreShow.Instance.HeartNum); // the prize drawn by weight: a heart
        UIScoreShow.Instance.OnConsumeStar(Stars);
        luck.SetLuckPageActive(true);
        var on = Play.Find<Transform>("LuckItemGrid").GetComponentsInChildren<LuckItem>().Single(x => x.checkImgObj.activeSelf);
        Play.Do("click GameManage OnClickBegin", "wait 1"); // no stars: no spin
        Assert.True(on.checkImgObj.activeSelf);
        Assert.Equal(0, Stars);
    }
}
