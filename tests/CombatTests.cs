// J14 enemies, J15 weapons, J16 turrets, bullets, bombs, lasers and trails.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    static GameManage Gm => GameManage.Instance;
    static player Hero => Gm.player;
    static int Hearts => UIScoreShow.Instance.HeartNum;
    static GameObject[] Under(string parent) => Play.Kids(parent).ToArray();
    static T Spawn<T>(string name, float x, float y) where T : SoldierBase
    {
        EnemyManage.Instance.CreateEnemy(name, new Vector3(x, y));
        return Under("Enemys").Select(g => g.GetComponent<T>()).Last(e => e != null);
    }
    /// <summary>In the battle, the hero put at (x, y) (inside the level's range for the path grid).</summary>
    static void Battle0(float x = -6, float y = 0)
    {
        Play.Battle();
        Hero.transform.position = new Vector3(x, y);
    }

    [Fact]
    public void J14_J15_ChestGuardAndKnife()
    {
        Play.Battle();
        // To the chest: it opens on touch and drops the heart buff, the FireRune and a knife, which orbits the hero; its guard turns to phase 2.
        Play.Do("drag PlayerControl -50 -50", "wait 6.22", "release PlayerControl", "wait 0.1");
        var guard = Play.Find<SoldierGuard>("SoldierGuard");
        var chest = Play.Find<Chest>("Chest");
        Assert.True(chest.IsOpened && chest.rayObj.activeSelf);
        Assert.Equal(2, guard.Step);                                              // though the hero stands beyond its guard radius of 1
        Assert.Empty(GameObject.Find("Items").GetComponentsInChildren<DropItem>()); // its three drops, picked up: each slides 0.4 from the chest's centre, where the hero ends
        Assert.Contains("[RuneItem(Clone)] FireRune", Play.Do("show"));          // its icon on the rune page
        Assert.Equal("AddHearthBuffer", Play.BufferItems.Single().Buffer.BufferID); // 10 s, then a heart
        Assert.Equal(3, Hearts);
        var knife = WeaponManage.Instance.weaponList.Single().GetComponent<Weapon>();
        Assert.Equal("Knife", knife.WeaponName);
        float z = knife.transform.eulerAngles.z;
        Play.Do("wait 0.5");
        Assert.NotEqual(z, knife.transform.eulerAngles.z);
        Assert.Equal((Vector2)Hero.transform.position, (Vector2)knife.transform.position);
        // Up towards the guard: the knife hurts it and the health panel shows its name and HP (5, doubled, less a blow).
        Play.Do("key W 0.6", "wait 0.2");
        Assert.Equal(2, guard.Step);
        Assert.Equal(5, guard.CautionScope);
        Assert.Equal("SoldierGuard", Play.Text("EnemyName"));
        Assert.Equal("9.0/5", Play.Text("EnemyHealthValue"));
        Play.Do("wait 2");
        Assert.Equal(0.2f, guard.transform.localScale.x, 3); // grown from 0.1
        Play.Do("key S 0.8", "wait 1");                                          // the chest touched again: nothing more
        Assert.Single(WeaponManage.Instance.weaponList);
        Assert.Single(GameObject.Find("RuneItemGrid").GetComponentsInChildren<RunePageItem>());
        Assert.Single(Play.BufferItems);                                          // the guard never reached the hero: the buff lives
        Play.Do("wait 5.5");                                                      // its 10 s run out
        Assert.Empty(Play.BufferItems);
        Assert.Equal(4, Hearts);
        Assert.Equal("4", Play.Text("HeartText"));
    }

    [Fact]
    public void J14_SoldierSirChasesAlongThePathGrid()
    {
        Play.Battle();
        var sir = Play.Find<SoldierSir>("SoldierSir");                            // under level 1's rocks (x 3..4, y 2..3)
        Play.Walk(new Vector2(-4.5f, 1), new Vector2(-0.3f, 2), new Vector2(1.5f, 2.6f), new Vector2(2.2f, 2.6f));
        Assert.Null(sir.ani.lastTrigger);                                         // 1.8 away: its eye stays shut
        bool onRock = false;
        Play.Do("drag PlayerControl 50 0");                                       // up to 1.4 from it: the way to the hero goes round the rocks
        for (int i = 0; i < 120; i++) { if (i == 33) Play.Do("release PlayerControl"); Play.Do("wait 0.0167"); onRock |= sir.transform.position.x > 3.05f && sir.transform.position.y > 2.05f; }
        Assert.Equal("Soldier2AnimOpenEye", sir.ani.lastTrigger);
        Assert.False(onRock);
        Assert.Equal(0.5f, Hero.Hp);                                              // caught: its blow is half a heart
    }

    static bool RunUntil(System.Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 1 / 60f) Host.Frame();
        return done();
    }

    [Fact]
    public void BossMovesAndItsLaserHurts()
    {
        Battle0(-2, 0.5f); // in its reach on the path grid, away from the Soldier (phase 2 is played in J27_WinLevelOneFromAFreshSave)
        Hero.IsGod = true;
        var boss = Spawn<SoldierBoss>("SoldierBoss", 0.5f, 0.5f);
        Play.Do("wait 0.5");
        Assert.True(boss.transform.position.x < 0.3f);
        Assert.True(RunUntil(() => boss.LasterLineObj.activeSelf, 10));
        Hero.IsGod = false;
        Play.Do("wait 1.5");
        Assert.Equal(2, Hearts);

        // Below half HP with the hero in its reach, phase 2 takes over from phase 1 at once: its sweep
        // starts at the hero on its left, and the first soldiers it calls are phase 2's three.
        Hero.IsGod = true;
        Hero.transform.position = new Vector3(-4.3f, boss.transform.position.y); // 2.55 away, off the path grid
        Play.Do("wait 0.1");
        Kit.Set(boss, "hP", 9f);
        var line = boss.LasterLineObj.GetComponent<LineRenderer>();
        Assert.True(RunUntil(() => boss.LasterLineObj.activeSelf && line.startWidth < 0.05f, 10));
        Assert.True(RunUntil(() => line.startWidth > 0.05f, 2));
        Assert.True(Vector3.Dot(line.positions[1].normalized, (Hero.transform.position - boss.transform.position).normalized) > 0.9f);
        Assert.True(RunUntil(() => Under("Enemys").Any(g => g.name == "SoldierSir(Clone)"), 40));
        Play.Do("wait 0.1");
        Assert.Equal(3, Under("Enemys").Count(g => g.name == "SoldierSir(Clone)"));
        // Leaving its reach stops its attacks, not a slow it is under.
        var speed = boss.MoveSpeed;
        boss.SetSpecialEffect((int)SpecialEffectType.Happy, 1);
        Hero.transform.position = new Vector3(-6, 0);
        Play.Do("wait 1.5");
        Assert.Equal(speed, boss.MoveSpeed);
    }

    /// <summary>A soldier with 10 HP put beside the hero, inside the weapons' ring.</summary>
    static Soldier Target()
    {
        var s = Spawn<Soldier>("Soldier", -4.5f, 3);
        Kit.Set(s, "hP", 10f);
        s.transform.position = Hero.transform.position + new Vector3(0.5f, 0);
        return s;
    }
    static void Only(string weapon)
    {
        var wm = WeaponManage.Instance;
        foreach (var w in wm.weaponList.ToArray()) { wm.RemovePlayerWeapon(w); Object.Destroy(w); }
        wm.AddWeapon(weapon);
        Play.Do("wait 0.1");
    }

    [Fact]
    public void WeaponEffectsSpreadAndArmor()
    {
        Battle0();
        var wm = WeaponManage.Instance;
        Hero.IsGod = true; // the soldiers beside it
        Only("SnailSword");
        var slowed = Target();
        Play.Do("wait 0.1");
        Assert.Equal(0.64f, slowed.MoveSpeed, 3);
        Assert.Contains(slowed.transform.Cast<Transform>(), c => c.name == "SlowSign(Clone)");
        Only("PhoenixSword");
        var burnt = Target();
        Play.Do("wait 1.1");
        Assert.True(burnt.HP <= 10 - 1 - 3 * 0.4f + 0.01f);
        Only("Knife");
        wm.setAllWeaponCreateBomb(true, 1); // as SetKnifeCreateBomb does, every hit
        Target();
        Play.Do("wait 0.1");
        Assert.NotEmpty(Under("Bombs"));
        // Three weapons spread 120 degrees apart.
        Assert.False(wm.AddWeapon("NoSuch"));
        foreach (var e in Under("Enemys")) Object.Destroy(e);
        Play.Do("wait 0.1");
        Hero.IsGod = false;
        wm.AddWeapon("SnailSword"); wm.AddWeapon("PhoenixSword");
        Play.Do("wait 0.6");
        var z = wm.weaponList.Select(w => w.transform.eulerAngles.z).ToArray();
        Assert.All(new[] { z[1] - z[0], z[2] - z[1] }, d => Assert.Equal(240, (d + 720) % 360, 0)); // clockwise
        Assert.Equal(3, Hearts);
        // Armor: one piece a part (J13 has it take the blow first).
        wm.AddDefense("StellArmorChest"); wm.AddDefense("StellArmorChest"); wm.AddDefense("StellArmorHead");
        Assert.Equal(2, wm.weaponDefenseList.Count);
    }

    [Fact]
    public void J16_TurretsBulletsBombsLasersTrails()
    {
        Play.Battle();
        // Into the Laster beam (x -10.4): one blow, the heart is lost and the hero comes back.
        Play.Do("key S 1", "key A 4.4");
        Assert.True(RunUntil(() => Hearts == 2, 2.5f));
        Play.Do("wait 1.5");
        Assert.Equal(new Vector3(-6, 0), Hero.transform.position);
    }

    [Fact]
    public void TurretFiresInRangeAndBulletsHurtTheOtherSide()
    {
        Battle0();
        Play.Do("wait 1");
        Assert.Empty(Under("Bullets")); // turret 9.3 away
        Hero.IsGod = true;
        Hero.transform.position = new Vector3(-9.5f, -5);
        Play.Do("wait 1.1");
        var shots = Under("Bullets");
        Assert.Equal(2, shots.Length); // one in 0.5 s
        Play.Do("wait 3");
        Assert.DoesNotContain(shots[0], Under("Bullets").ToList()); // gone after 3 s
        // A turret bullet hurts the hero, passes through an enemy; the hero's bullets hurt enemies.
        Hero.IsGod = false;
        var soldier = Spawn<Soldier>("Soldier", 0, -2.5f);
        Kit.Set(soldier, "hP", 5f);
        BulletManage.Instance.CreateBullet("TurretBullet", new Vector3(0.5f, -2.5f), Vector3.zero, 2);
        BulletManage.Instance.CreateBullet("MeteorBullte", new Vector3(0.5f, -2.5f), Vector3.zero, 2);
        Play.Do("wait 0.4");
        Assert.True(soldier.HP <= 4);
        var left = Under("Bullets").Where(b => b.transform.position.x > -3);
        Assert.Equal(new[] { "TurretBullet(Clone)" }, left.Select(b => b.name)); // passed through
        Hero.transform.position = left.Single().transform.position + new Vector3(-0.5f, 0);
        Play.Do("wait 0.3");
        Assert.Equal(2, Hearts);
        // Walls stop bullets: one fired at the wall at (-8.2, -6.6).
        BulletManage.Instance.CreateBullet("TurretBullet", new Vector3(-6.5f, -6.6f), Vector3.zero, 2);
        var shot = Under("Bullets").Last();
        Play.Do("wait 0.2");
        Assert.True(shot != null);
        Play.Do("wait 0.5");
        Assert.True(shot == null);
    }

    [Fact]
    public void BombsHurtInRangeAfterTheirDelay()
    {
        Battle0();
        var near = Spawn<Soldier>("Soldier", 0.5f, -2.5f);
        var far = Spawn<Soldier>("Soldier", 3f, -2.5f);
        Kit.Set(near, "hP", 5f); Kit.Set(far, "hP", 5f);
        Gm.GetComponent<BombManage>().createBomb(new Vector3(0, -2.5f));
        var late = Spawn<Soldier>("Soldier", -0.5f, -2.5f); // in range too, and found after the bomb
        Kit.Set(late, "hP", 5f);
        near.MoveSpeed = far.MoveSpeed = late.MoveSpeed = 0;
        Play.Do("wait 1.5");
        Assert.Equal(5, near.HP);
        Play.Do("wait 0.6");
        Assert.Equal((3f, 3f), (near.HP, late.HP));
        Assert.Equal(5, far.HP);
    }

    [Fact]
    public void AutoLasterAndBloodTrailHurtTheHero()
    {
        Battle0(-12.6f, 0); // between the AutoLaster pair
        Assert.True(RunUntil(() => Hearts == 2, 8));
        var pair = Host.SceneObjects.Select(g => g.GetComponent<AutoLaster>()).Where(a => a != null).ToArray();
        var fired = new System.Collections.Generic.HashSet<AutoLaster>(); // either end may pick the other and fire
        Assert.True(RunUntil(() => { fired.UnionWith(pair.Where(a => a.lineObj.activeSelf)); return fired.Count == 2; }, 20));
        var tm = Hero.gameObject.AddComponent<TrailManage>();
        tm.CreateTrail("bloodTrail", Hero.gameObject, 1, 0.5f);
        Play.Do("wait 0.1");
        Assert.Contains(Under("Items"), g => g.name == "bloodTrail(Clone)");
        Assert.True(RunUntil(() => Hero.Hp == 0.75f, 3)); // a patch bleeds 0.25
        // A trail of the hero's own hurts the enemies on it.
        var soldier = Spawn<Soldier>("Soldier", 0.5f, -2.5f);
        soldier.MoveSpeed = 0;
        Kit.Set(soldier, "hP", 5f);
        soldier.gameObject.AddComponent<TrailManage>().CreateTrail("bloodTrail", soldier.gameObject, 0.1f, 0.5f);
        Under("Items").Last().GetComponent<Trail>().BulletTypeEnum = Bullet.BulletTypeEnum.Player;
        Assert.True(RunUntil(() => soldier.HP < 5, 2));
    }
}
