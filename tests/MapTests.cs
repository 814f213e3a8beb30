// Jobs J6–J9 (adventure map) and J31 (saving).
using System.Data;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The tests drive the game through the Play helpers, then read back the map screen, camera limits
/// and the SQLite save that the game writes.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Because the property is expression-bodied, every use calls Play.Find again rather than
    /// keeping a reference.
    /// </summary>
    static MapSceneSqlControl Sql => Play.Find<MapSceneSqlControl>("MapSceneSqlControl");
    static BattleItem Level(int n) => Play.Find<BattleItem>("Level" + n);
    /// <summary>
    /// The test opens this database file itself in J31 to inspect the tables the game created.
    /// </summary>
    static string DbFile => Path.Combine(Play.SaveDir, "SurrealAdventuresDB.db");

    /// <summary>A fresh game on the map, with these BattlesInfo records (id, column, amount), map reopened.</summary>
    static void Map(params (string id, string col, int n)[] records)
    {
        Play.Start();
        Play.Do("click MainGame OnClickBeginAdventureMode");
        // Sql can only be found after the first click has opened the map. The second click reopens
        // the map so that it reads back the records just written.
        foreach (var r in records) Sql.SaveBattleInfo(r.id, r.col, r.n);
        Play.Do("click MainGame OnClickBeginAdventureMode");
    }

    [Fact]
    public void J6_LevelLocks()
    {
        Map();
        // With no records, only level 1 shows its name. Levels 2 and 3 show the locked label, and
        // the lock icon is opaque only on level 2.
        Assert.Equal(("草原", "被锁定", "被锁定"), (Text("LevelName1"), Text("LevelName2"), Text("LevelName3")));
        Assert.Equal(1f, Play.Find<Image>("LockIcon2").color.a);
        Assert.Equal(0f, Play.Find<Image>("LockIcon1").color.a);

        Map(("B2", "CompleteNum", 1)); // a completed level is open; 2 medals open it too (J27's win)
        Assert.Equal(("森林", "被锁定"), (Text("LevelName2"), Text("LevelName3")));
    }

    [Fact]
    public void J7_LevelInfo()
    {
        // These records give three medals in all (2 + 1). That meets level 2's two-medal
        // condition, but level 3 still waits on completing level 1, as its lock text shows.
        Map(("B3", "AllDie", 2), ("B3", "NoInjury", 1));
        Play.Do("click Level3 OnClickIcon", "wait 0.1");
        Assert.Equal(("城堡", "城堡的冒险"), (Text("PlaceName"), Text("PlaceInfoText")));
        Assert.Equal("被锁定  解锁条件：\n 需要完成关卡:草原", Text("LockText"));
        Assert.Equal("完成关卡次数：0", Text("CompleteText"));
        // A medal with a nonzero count shows the count after a newline. Peace has no count, so it
        // shows the bare name and its icon stays gray.
        Assert.Equal(("全歼\nx2", "和平", "无伤\nx1"), (Text("HonorText0"), Text("HonorText1"), Text("HonorText2")));
        Assert.Equal(Color.gray, Play.Find<Image>("Honor1").color);
        Assert.Equal(new Vector3(3, 0.3f, 0), GameObject.Find("HonorPanel").transform.position);
        Assert.NotEqual(new Vector3(3, 0, 0), Level(3).transform.position); // shaking
        // One second is long enough for the shake to end with the icon back exactly at (3, 0, 0).
        Play.Do("wait 1");
        Assert.Equal(new Vector3(3, 0, 0), Level(3).transform.position);

        Play.Do("click Level2 OnClickIcon", "wait 0.1"); // 3 medals: open, no shake
        Assert.Equal("已解锁  解锁条件：\n 需要收集2个奖章", Text("LockText"));
        Assert.Equal(Vector3.zero, Level(2).transform.position);
        Play.Do("click Level1 OnClickIcon");
        Assert.Equal("已解锁  默认开启", Text("LockText"));
        Play.Do("click PlaceInfo OnClickCloseTab");
        Assert.Null(GameObject.Find("PlaceInfoPanel"));
    }

    [Fact]
    public void J8_BeginBattle()
    {
        Map();
        Play.Do("click Level2 OnClickIcon", "click PlaceInfo OnClickBeginBattle");
        // A locked level does not start the battle. The scene stays at 1 and no battleId key is
        // written.
        Assert.Equal(1, Host.CurrentScene);
        Assert.False(PlayerPrefs.HasKey("battleId"));
        Play.Do("click Level1 OnClickIcon", "click PlaceInfo OnClickBeginBattle");
        // An open level loads scene 2 and stores its level number and battle id in PlayerPrefs.
        Assert.Equal(2, Host.CurrentScene);
        Assert.Equal((1, "B1"), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetString("battleId")));
    }

    [Fact]
    public void J9_MapCamera()
    {
        Map();
        var cam = GameObject.Find("MapCamera").transform;
        var camera = cam.GetComponent<Camera>();
        Play.Do("key D 2", "key W 1");
        // The asserts imply one unit of pan per key-second: D for 2 gives x 2, and W for 1 gives y
        // 1.
        Assert.Equal(2f, cam.position.x, 1);
        Assert.Equal(1f, cam.position.y, 1);
        Play.Do("key D 10", "wait 1"); // right limit 8: pushed back inside
        Assert.InRange(cam.position.x, 7f, 8f);
        float x = cam.position.x;
        // Dragging 300 px right and 100 px up moves the camera 3 left and 1 down, which takes y
        // from 1 to 0.
        Play.Do("mouse 0 0 down", "mouse 300 100", "mouse 300 100 up"); // 100 px a unit, opposite way
        Assert.Equal(x - 3, cam.position.x, 3);
        Assert.Equal(0f, cam.position.y, 1);
        // A 100 px touch drag to the left moves the camera 1 right, from x - 3 to x - 2.
        Play.Do("touch 0 0", "touch -100 0", "touch end");
        Assert.Equal(x - 2, cam.position.x, 3);

        // One scroll step gives 50. Scrolls of 100 and -100 stop at the limits of 15 and 90.
        Play.Do("scroll 1");
        Assert.Equal(50f, camera.fieldOfView);
        Play.Do("scroll 100");
        Assert.Equal(15f, camera.fieldOfView);
        Play.Do("scroll -100");
        Assert.Equal(90f, camera.fieldOfView);
        Play.Do("touch 0 0 10 0", "touch 0 0 100 0", "touch 0 0 200 0", "touch 0 0 50 0");
        Assert.Equal(89f, camera.fieldOfView); // from 90: spread, spread, pinch: -1, -1, +1
    }

    [Fact]
    public void J31_Saving()
    {
        // An old save: GameStatistics without Type, no other tables.
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var old = new SQLiteHelper("URI=file:" + Path.Combine(dir, "SurrealAdventuresDB.db"));
        // This table has no Type column. After start, the game has added the column, and the
        // existing Soldier row reads "Item".
        old.CreateTable("GameStatistics", new[] { "Name", "Num" }, new[] { "string{20}", "number(10)" }, new[] { "", "0" });
        old.InsertValues("GameStatistics", new[] { "Name", "Num" }, new[] { "'Soldier'", "4" });
        old.CloseConnection();

        Play.Start(dir);
        Play.Do("click MainGame OnClickBeginAdventureMode");
        var db = new SQLiteHelper("URI=file:" + DbFile);
        DataTable Q(string s) => db.ExecuteQueryDataTable(s);
        Assert.Equal(new[] { "BattlesInfo", "CurrBattle", "GameStatistics" },
            Q("select name from sqlite_master where type='table' order by name").Rows.Cast<DataRow>().Select(r => (string)r[0]));
        Assert.Equal("Item", Q("select Type from GameStatistics where Name='Soldier'").Rows[0][0]);

        // SaveGameStatistics adds to the stored count. Star 3 then 4 gives 7, and Soldier 4 from
        // the old save plus 2 gives 6.
        Sql.SaveGameStatistics("Star", 3);
        Assert.Equal("3", Sql.GetGameStatisticsByType("Item").Select("Name='Star'")[0]["Num"]);
        Sql.SaveGameStatistics("Star", 4);
        Sql.SaveGameStatistics("Soldier", 2);
        Assert.Equal("7", Sql.GetGameStatisticsByType("Item").Select("Name='Star'")[0]["Num"]);
        Assert.Equal("6", Sql.GetGameStatisticsByType("Item").Select("Name='Soldier'")[0]["Num"]);

        // Reading an unknown id inserts a row. The returned array holds the name followed by four
        // zero counts.
        Assert.Equal(new[] { "某地", "0", "0", "0", "0" }, Sql.GetBattleInfoData("B9", "某地")); // created on first read
        Sql.SaveBattleInfo("B9", "Peace", 1);
        Sql.SaveBattleInfo("B8", "AllDie", 2); // written before any read
        // Index 2 holds Peace and index 1 holds AllDie, as these two reads show.
        Assert.Equal("1", Sql.GetBattleInfoData("B9", "某地")[2]);
        Assert.Equal("2", Sql.GetBattleInfoData("B8", "x")[1]);
        // B9's one Peace plus B8's two AllDie make 3 medals, since no other BattlesInfo rows
        // exist.
        Assert.Equal(3, Sql.GetBattleStarsNum());

        Sql.SaveCurrBattleStatistics("Soldier", 2);
        Sql.SaveCurrBattleStatistics("Soldier", 1);
        Sql.SaveCurrBattleStatistics("Star", 9);
        // CurrBattle counts also accumulate: Soldier 2 + 1 = 3.
        Assert.Equal("3", Q("select Num from CurrBattle where Name='Soldier'").Rows[0][0].ToString());
        Sql.ClearAllCurrBattleStatistics();
        // Clearing sets Num to zero in both rows instead of deleting them. SQLite returns the
        // integers as long.
        Assert.Equal(new object[] { 0L, 0L }, Q("select Num from CurrBattle").Rows.Cast<DataRow>().Select(r => r[0]));
        db.CloseConnection();
    }
}
