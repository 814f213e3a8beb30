// J10–J13: level start, moving, HUD, hurt and death — driven from the start as a player would.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GridClass;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Play;

public class BattleTests
{
    static void Battle(System.Action onMap = null)
    {
        Play.Start();
        Play.Do("click MainGame OnClickBeginAdventureMode", "click Level1 OnClickIcon");
        onMap?.Invoke();
        Play.Do("click PlaceInfo OnClickBeginBattle", "wait 0.1");
    }
    static player Hero => GameManage.Instance.player;
    static UIScoreShow Hud => UIScoreShow.Instance;
    static int Stat(string name) => GameStatistics.Instance.StatisticsList.Find(s => s.Name == name)?.Num ?? 0;
    static float R(GameObject g) => g.GetComponent<CircleCollider2D>().radius * g.transform.localScale.x;
    static void Near(float want, float got, float tol = 0.05f) => Assert.InRange(got, want - tol, want + tol);

    [Fact]
    public void J10_LevelStart()
    {
        // A count left in the current battle's table (on the map) is cleared when the battle opens.
        string CurrSum() => ((SQLiteHelper)typeof(MapSceneSqlControl).GetField("sql", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(MapSceneSqlControl.Instance)).ExecuteQueryDataTable("select sum(Num) from CurrBattle").Rows[0][0].ToString();
        Battle(() => { MapSceneSqlControl.Instance.SaveCurrBattleStatistics("Die", 2); Assert.Equal("2", CurrSum()); });
        Assert.Equal("0", CurrSum());

        var lm = LevelManage.Instance;
        Assert.Equal(1, lm.CurrLevel);
        Assert.Equal(new[] { true, false, false }, lm.TileMapLevels.Select(l => l.activeSelf));
        var map = lm.GetCurrTileMap();

        // Holes, the altar, stars: in range, off the tiles, apart (clear by at least the 0.05 check radius).
        var holes = Kids("holes"); var altars = Kids("Altars"); var stars = Kids("Stars");
        Assert.NotEmpty(holes); Assert.Single(altars); Assert.NotEmpty(stars);
        var items = holes.Concat(altars).Concat(stars).ToList();
        foreach (var it in items)
        {
            var p = it.transform.position;
            Assert.InRange(p.x, -4, 4); Assert.InRange(p.y, -3, 3);
            Assert.False(map.IsInTileMap(p), it.name + " on a tile at " + p);
            foreach (var b in items.Where(b => b != it))
                Assert.True((p - b.transform.position).magnitude >= 0.05f + Mathf.Min(R(it), R(b)), it.name + " overlaps " + b.name);
        }
        // Fog covers the range with a margin, 1 apart: x -5..4, y -4..3.
        Assert.Equal(80, Kids("Fogs").Count);

        // The path grid: the way past the corner of the rocks goes round it, through no tile; a tile cell is no goal.
        var path = FindPath.Instance.FindingRoundPoint(new Vector3(2.75f, 2.75f), new Vector3(3.75f, 1.75f));
        Assert.NotEmpty(path);
        Assert.All(path, n => Assert.False(map.IsInTileMap(n.pos)));
        Assert.Empty(FindPath.Instance.FindingRoundPoint(new Vector3(0, 0), new Vector3(3.5f, 2.5f)));

        // The RandomTile picks one of its sprites per cell, the same on every draw.
        var tm = map.GetComponent<Tilemap>();
        var grass = (RandomTile)tm.GetTile(new Vector3Int(-4, -3, 0));
        foreach (var cell in new[] { new Vector3Int(-4, -3, 0), new Vector3Int(-3, -3, 0) })
        {
            var first = tm.GetSprite(cell);
            Assert.Contains(first, grass.m_Sprites);
            for (int i = 0; i < 5; i++) { Random.InitState(i); Assert.Same(first, tm.GetSprite(cell)); }
        }
    }

    [Fact]
    public void J11_Moving()
    {
        Battle();
        Assert.Contains(new Vector2(-5, 0), Kids("Fogs").Select(f => (Vector2)f.transform.position));
        Play.Do("key D 1", "wait 1");
        Near(-5, Hero.transform.position.x); Near(0, Hero.transform.position.y);
        var cam = GameCamera.Instance.transform.position;
        Near(-5, cam.x, 0.02f); Near(0, cam.y, 0.02f); Near(-10, cam.z, 0.01f);
        // The fog the hero walked through is gone; the fog beside the path stays.
        var fogs = Kids("Fogs").Select(f => (Vector2)f.transform.position).ToList();
        Assert.DoesNotContain(new Vector2(-5, 0), fogs); Assert.Contains(new Vector2(-4, 0), fogs);
        Assert.Contains(new Vector2(-5, -1), fogs);
    }

    [Fact]
    public void J11_StickDeadZoneClampAndShake()
    {
        Battle();
        var stick = Play.Find<PlayerControl>("PlayerControl");
        // 9 of a 90 radius is inside the 0.2 dead zone; 500 is held at the rim, length 1 -> still MoveSpeed.
        Play.Do("drag PlayerControl 9 0", "wait 0.5");
        Near(-6, Hero.transform.position.x, 0.001f);
        Play.Do("release PlayerControl", "drag PlayerControl -500 0", "wait 1");
        Near(1, stick.output.magnitude, 0.01f);
        Near(-7, Hero.transform.position.x);
        Play.Do("release PlayerControl", "wait 0.5");
        Assert.Equal(Vector2.zero, stick.output);

        // A hurt shakes the camera; it stops following while shaking and catches up afterwards.
        Play.Do("wait 1");
        var before = GameCamera.Instance.transform.position;
        Hero.HurtWithOutArmor(0.5f);
        Assert.False(GameCamera.Instance.IsFllowPlayer);
        float moved = 0;
        for (int i = 0; i < 5; i++) { Play.Do("key D 0.1"); moved = Mathf.Max(moved, (GameCamera.Instance.transform.position - before).magnitude); }
        Assert.InRange(moved, 0.001f, 0.2f); // shaken by up to 0.1 a side, not following the hero 0.5 away
        Play.Do("wait 1");
        Assert.True(GameCamera.Instance.IsFllowPlayer);
        Near(Hero.transform.position.x, GameCamera.Instance.transform.position.x, 0.02f);
    }

    [Fact]
    public void J12_Hud()
    {
        Battle();
        Assert.Equal("3", Hud.HeartText.text); Assert.Equal("0", Hud.StartText.text);
        // Round the first hole to the leftmost star.
        var stars = Kids("Stars");
        var star = stars.OrderBy(s => s.transform.position.x).First();
        Play.Walk(new Vector2(-4, -1.2f), Play.Stars[0]);
        // Every star touched on the way is gone and adds its value (star1/3/9/27) to the count shown.
        Assert.False(star);
        var sum = stars.Where(s => !s).Sum(s => int.Parse(new string(s.name.Where(char.IsDigit).ToArray())));
        Assert.Equal(sum.ToString(), Hud.StartText.text);
        Assert.Equal(sum, Stat("Star"));

        // A heart lost: the count drops, the icon plays HeartBroken, the death is counted.
        var ani = GameObject.Find("HeartIcon").GetComponent<Animator>();
        Hero.HurtWithOutArmor(1);
        Assert.Equal("2", Hud.HeartText.text);
        Assert.Equal("HeartBroken", ani.lastTrigger);
        Play.Do("wait 0.1");
        Assert.True(Hud.HeartText.color.g < 0.8f && Hud.HeartText.rectTransform.localScale.x < 0.95f); // the count pulses red and small
        Play.Do("wait 0.3");
        Assert.Equal(Color.white, Hud.HeartText.color); Near(1, Hud.HeartText.rectTransform.localScale.x, 0.001f);
        Assert.Equal(1, Stat("Die"));
        Hero.GetHearth(1);
        Assert.Equal("3", Hud.HeartText.text);
        Assert.Equal("AddHeart", ani.lastTrigger);
    }

    [Fact]
    public void J13_HurtAndDeath()
    {
        Battle();
        // Armor, a blade and a buff (their givers are other jobs').
        WeaponManage.Instance.AddDefense("StellArmorChest");
        WeaponManage.Instance.AddWeapon("Knife");
        BufferManage.Instance.CreateBuffer("HarmUp", false);
        Play.Do("wait 0.1");
        Assert.True(Hud.armorPanelObj.activeSelf);
        Assert.Equal("3.0/3", Hud.armorValueText.text); Near(1, Hud.armorBar.fillAmount);
        Assert.Single(Kids("BufferItemGrid"));

        // Round to the chest's guard and into it: the armor takes the first blows, then a heart goes.
        Play.Do("key A 1.1", "key S 2.86", "key A 2.4");
        Assert.Equal("3", Hud.HeartText.text);
        Play.Do("key A 0.4");
        Assert.Equal("2", Hud.HeartText.text);
        Assert.Empty(WeaponManage.Instance.weaponDefenseList);
        Assert.False(Hud.armorPanelObj.activeSelf);
        Assert.Equal(1, Stat("Die"));
        Assert.Empty(Kids("BufferItemGrid"));
        Play.Do("wait 0.5");
        Assert.Empty(WeaponManage.Instance.weaponList);
        // The death clip ends: back at the start, half alpha while invincible.
        Play.Do("wait 0.6");
        Near(-6, Hero.transform.position.x, 0.001f); Near(0, Hero.transform.position.y, 0.001f);
        Assert.Equal(0.5f, Hero.GetComponent<SpriteRenderer>().color.a);
        Assert.True(Hero.IsPlayerControlEnable);
        Play.Do("wait 1");
        Assert.Equal(1f, Hero.GetComponent<SpriteRenderer>().color.a);

        // Two falls into a hole take the last hearts: the failed settlement, and no respawn.
        var hole = Kids("holes").OrderBy(h => h.transform.position.x).First().transform.position;
        for (int i = 0; i < 2; i++)
            Play.Do($"key D {hole.x + 6:F2}", $"key {(hole.y > 0 ? "W" : "S")} {Mathf.Abs(hole.y):F2}", "wait 1.5");
        Assert.Equal("0", Hud.HeartText.text);
        Assert.Equal(3, Stat("Die"));
        Assert.True(GameObject.Find("SettlementPanel"));
        Assert.Equal(new[] { "失败", "0", "3" }, new[] { "TitleText", "KillNum", "DieNum" }.Select(Play.Text));
        Assert.Equal(new[] { "0", "0", "0", "0" }, MapSceneSqlControl.Instance.GetBattleInfoData("B1", "").Skip(1)); // nothing recorded for the battle
        Assert.True(Hero.IsDeath);
        Assert.NotEqual(-6, Hero.transform.position.x);
        // Back to the map from the hole: the scene changes before the hero can fall again, so the deaths are saved once.
        Play.Do("click FinalSettlement OnClickBackBtn");
        Assert.Equal(1, Host.CurrentScene);
        Assert.Equal("3", MapSceneSqlControl.Instance.GetGameStatisticsByType("Item").Select("Name = 'Die'").Single()["Num"].ToString());
    }

    [Fact]
    public void J13_ArmorCapWindowAndBullets()
    {
        Battle();
        Hero.MaxHp = 3; Hero.Hp = 3;
        WeaponManage.Instance.AddDefense("StellArmorChest");
        Play.Do("wait 2.1");
        // Armor first: a blow it absorbs leaves Hp and opens no window; the bar shows what is left.
        Hero.Hurt(1);
        Assert.Equal(3, Hero.Hp); Assert.Equal("2.0/3", Hud.armorValueText.text); Near(2 / 3f, Hud.armorBar.fillAmount, 0.001f);
        Hero.Hurt(1.5f);
        Assert.Equal("0.5/3", Hud.armorValueText.text);
        // 2.5 breaks the last 0.5 of armor; the 2 left over costs 1 Hp at most.
        Hero.Hurt(2.5f);
        Assert.Equal(2, Hero.Hp);
        Play.Do("wait 0.1");
        Assert.Empty(WeaponManage.Instance.weaponDefenseList); Assert.False(Hud.armorPanelObj.activeSelf);
        // 2 s of invincibility at half alpha: blows, traps and holes do nothing.
        Play.Do("wait 1");
        Assert.Equal(0.5f, Hero.GetComponent<SpriteRenderer>().color.a);
        Hero.Hurt(1); Hero.HurtWithOutArmor(1); Hero.DieByHole(Hero.transform.position);
        Assert.Equal(2, Hero.Hp); Assert.Equal("3", Hud.HeartText.text);
        Play.Do("wait 1.1");
        Assert.Equal(1f, Hero.GetComponent<SpriteRenderer>().color.a);
        Hero.HurtWithOutArmor(0.3f);
        Near(1.7f, Hero.Hp, 0.001f);
        Play.Do("wait 2.1");
        // The hero's own bullet passes; an enemy bullet costs its harm (1).
        foreach (var b in GameManage.Instance.bulletTemps)
            Object.Instantiate(b, Hero.transform.position, Quaternion.identity, GameObject.Find("Bullets").transform);
        Play.Do("wait 0.1");
        Near(0.7f, Hero.Hp, 0.001f);
    }
}
