// Jobs J1–J5 (main menu, sound settings, exit dialog) and J30 (trophy room).
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test begins with Play.Start, so it runs against a fresh temporary save folder unless it
/// passes an earlier SaveDir back in to read that save.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Reads a mixer parameter in decibels from the SoundManage object; the bool result of GetFloat
    /// is dropped, so an unknown parameter name reads as 0.
    /// </summary>
    static float Db(string param)
    {
        Play.Find<SoundManage>("SoundManage").audioMixer.GetFloat(param, out var v);
        return v;
    }

    [Fact]
    public void J1_StartWithMusicAndSavedVolumes()
    {
        Play.Start();
        var bgm = Play.Find<SoundManage>("SoundManage").audioSourceBGM;
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal("bgmNormal", bgm.clip.name);
        Assert.Equal(-80f, Db("masterVolume")); // nothing saved yet: 0 -> -80 dB

        // SaveDir still points at the first run's folder, so the prefs file written there is what
        // the second Start loads.
        var dir = Play.SaveDir;
        File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), new[] { "MasterSound=50", "BgmSound=100", "EffectSound=25" });
        Play.Start(dir);
        // The saved 0–100 values map as -80 * (100 - v) / 100: 50 gives -40, 100 gives 0, and 25
        // gives -60.
        Assert.Equal(-40f, Db("masterVolume"));
        Assert.Equal(0f, Db("bgmVolume"));
        Assert.Equal(-60f, Db("effectVolume"));
    }

    [Fact]
    public void J2_MenuButtonsAndAdventureDoor()
    {
        Play.Start();
        var effect = Play.Find<SoundManage>("SoundManage").audioSourceEffect;
        Play.Do("click MainGame OnClickBeginAdventureMode");
        Assert.Equal(1, Host.CurrentScene);
        Assert.Equal("Click", effect.lastOneShot?.name);
        // All three volume keys exist only after the menu is left, which shows that the scene
        // change writes them.
        Assert.True(PlayerPrefs.HasKey("MasterSound") && PlayerPrefs.HasKey("BgmSound") && PlayerPrefs.HasKey("EffectSound"));
        Play.Do("click MainGame OnClickGloryShowRoomButton");
        Assert.Equal(3, Host.CurrentScene);
        Play.Do("click MainGame OnClickBackMain");
        Assert.Equal(0, Host.CurrentScene);

        // Holding D for one step leaves the hero short of the door, and the scene stays 0. The
        // second hold carries the hero through the door and loads scene 1.
        Play.Do("key D 1");
        Assert.Equal(0, Host.CurrentScene); // not at the door yet (x=3)
        Play.Do("key D 2");
        Assert.Equal(1, Host.CurrentScene);
    }

    [Fact]
    public void J3_AboutPanel()
    {
        Play.Start();
        Assert.False(Shown("AboutPanelObj"));
        Play.Do("click MainGame OnClickAboutGame");
        Assert.Equal("Surreal Adventures", Text("AboutText"));
        Play.Do("click AboutPanel OnClickCloseBtn");
        Assert.False(Shown("AboutPanelObj"));
    }

    [Fact]
    public void J4_SoundSettings()
    {
        Play.Start();
        // The first click opens the sound panel. The effect slider gets 25.4, so the rounding of
        // its label can be told apart from the unrounded mixer value.
        Play.Do("click SoundPanel OnClickSoundPanel", "slider MasterSlider 50", "slider BgmSlider 100", "slider EffectSlider 25.4");
        Assert.Equal(("50", "100", "25"), (Text("MasterVolumeText"), Text("BgmVolumeText"), Text("EffectVolumeText")));
        Assert.Equal((-40f, 0f), (Db("masterVolume"), Db("bgmVolume")));
        // The label reads "25", but the mixer uses 25.4: -80 * 74.6 / 100 = -59.68, compared to
        // three decimal places.
        Assert.Equal(-80 * (100 - 25.4f) / 100, Db("effectVolume"), 3);
        // The same handler that opened the panel closes it again.
        Play.Do("click SoundPanel OnClickSoundPanel");
        Assert.False(Shown("SoundPanelObj"));

        Play.Do("click MainGame OnClickBeginAdventureMode"); // saved on the scene change
        Assert.Equal((-40f, 0f), (Db("masterVolume"), Db("bgmVolume")));
        // Nothing has changed the volumes since the scene change, so reloading this folder checks
        // the values saved there.
        Play.Start(Play.SaveDir); // the next run
        Assert.Equal((-40f, 0f), (Db("masterVolume"), Db("bgmVolume")));
        Assert.Equal(-80 * (100 - 25.4f) / 100, Db("effectVolume"), 3);
    }

    [Fact]
    public void J5_ExitDialog()
    {
        Play.Start();
        // From the menu, Escape opens a quit prompt whose confirm button sets Host.Quit.
        Play.Do("press Escape");
        Assert.Equal(("确定要退出游戏吗?", "确定退出"), (Text("SpeakText"), Text("ExitBtnText")));
        Play.Do("press Escape"); // Escape does not close it
        Assert.True(Shown("ExitGamePanelObj"));
        Play.Do("click ExitGamePanel OnClickBackBtn");
        Assert.False(Shown("ExitGamePanelObj"));
        Play.Do("press Escape", "click ExitGamePanel OnClickExitBtn");
        Assert.True(Host.Quit);

        Play.Start();
        // In the trophy room the same dialog asks to switch pages instead, and confirming returns
        // to scene 0 without quitting.
        Play.Do("click MainGame OnClickGloryShowRoomButton", "press Escape");
        Assert.Equal(("确定要切换页面吗?", "确定切换"), (Text("SpeakText"), Text("ExitBtnText")));
        Play.Do("click ExitGamePanel OnClickExitBtn");
        Assert.Equal(0, Host.CurrentScene);
        Assert.False(Host.Quit);
    }

    [Fact]
    public void J30_HonorPavilions()
    {
        Play.Start();
        Play.Do("click MainGame OnClickBeginAdventureMode");
        var sql = Play.Find<MapSceneSqlControl>("MapSceneSqlControl");
        // Rows are written through the map scene's SQL control, so the adventure scene must be
        // loaded first.
        sql.SaveGameStatistics("Star", 100); // a new row: Type Item
        sql.SaveGameStatistics("Soldier", 12); // the shipped database types the enemies' rows
        sql.SaveGameStatistics("Robber", 1);   // and the NPC pavilion's: a killed robber
        // Leaving the map closes its connection, and only then does the test open its own helper
        // on the same database file.
        Play.Do("click MainGame OnClickBackMain"); // the map's connection closes
        var db = new SQLiteHelper("URI=file:" + Path.Combine(Play.SaveDir, "SurrealAdventuresDB.db"));
        // The values are SQL literals, so the strings carry their own quotes. Die gets count 5 but
        // type Enemy, and the final assertion expects its panel hidden.
        db.InsertValues("GameStatistics", new[] { "Name", "Type", "Num" }, new[] { "'Die'", "'Enemy'", "5" });
        db.CloseConnection();
        Play.Do("click MainGame OnClickGloryShowRoomButton");

        Assert.Equal("击杀x12", Text("SoldierText"));
        Assert.Equal("收集x100", Text("StarText"));
        Assert.Equal("完成x1", Text("RobberText"));
        // Builds names such as "SoldierStar0" and returns that Image's color, where yellow means
        // lit.
        Color Star(string n, int i) => Play.Find<Image>(n + "Star" + i).color;
        // A count of 12 lights two of Soldier's three stars, 100 lights Star's third star, and 1
        // lights the first of Robber's two.
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.white }, new[] { Star("Soldier", 0), Star("Soldier", 1), Star("Soldier", 2) });
        Assert.Equal(Color.yellow, Star("Star", 2));
        Assert.Equal(new[] { Color.yellow, Color.white }, new[] { Star("Robber", 0), Star("Robber", 1) });
        // zero count, no row, or a row of another type: hidden
        Assert.False(Shown("SoldierSirPanel") || Shown("DiePanel") || Shown("SoldierGuardPanel") || Shown("SoldierBoss1Panel"));
    }
}
