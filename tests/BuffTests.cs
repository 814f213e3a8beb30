// J22–J25: buffs, croplands, transfer doors; the slow circle (J24) is seen in EndTests' win.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class BuffTests
{
    static player Hero => GameManage.Instance.player;
    static BufferManage Buffs => BufferManage.Instance;
    static void Near(Vector2 a, Vector2 b) => Assert.True((a - b).magnitude < 0.05f, a + " vs " + b);
    // Round the laser traps to the plot at (-14.8,0).
    static void ToCropland() => Play.Do("key A 1", "key W 2.5", "key A 7.8", "key S 2.5");

    [Fact]
    public void J22_MultipliersViewHeartReplaceClear()
    {
        Play.Battle();
        WeaponManage.Instance.AddWeapon(GameManage.Instance.Weapons[0]);
        var w = WeaponManage.Instance.weaponList[0].GetComponent<Weapon>();
        float power = w.Power;
        Buffs.CreateBuffer("HarmUp", false);
        Buffs.CreateBuffer("SpeedUp", false);
        Buffs.CreateBuffer("SpeedUp", false); // may not repeat: replaces its twin
        Buffs.CreateBuffer("Mantuoluo", false);
        Play.Do("wait 0.1");
        Assert.Equal(3, BufferItems.Length);
        Assert.Equal(2 * power, w.Power, 3);
        Assert.Equal(1.5f, Hero.MoveSpeed, 3);
        Assert.Contains("[CameraExText] 曼陀罗", Play.Do("show"));

        Hero.GetHearth(-1); // a lost heart clears them all, undoing each
        Play.Do("wait 0.1");
        Assert.Empty(BufferItems);
        Assert.Equal(power, w.Power, 3);
        Assert.Equal(1f, Hero.MoveSpeed, 3);
        Assert.DoesNotContain("CameraExText", Play.Do("show"));

        Buffs.CreateBuffer("AddHearthBuffer", true);
        Buffs.CreateBuffer("AddHearthBuffer", true); // may repeat: both run
        Play.Do("wait 0.1");
        Assert.Equal(2, BufferItems.Length);
        Assert.Equal(Color.red, Hero.GetComponent<SpriteRenderer>().color);
        Assert.Contains("[HeartText] 2", Play.Do("show"));
        Play.Do("wait 10.5"); // running out gives a heart each
        Assert.Empty(BufferItems);
        Assert.Contains("[HeartText] 4", Play.Do("show"));
        Assert.Equal(Color.white, Hero.GetComponent<SpriteRenderer>().color);

        // A slow circle that expires away from the hero leaves a speed buff taken meanwhile alone.
        GameManage.Instance.GetComponent<MagicCircleManage>().CreateMagicCircle(MagicCircle.MagicTypeEnum.Slow, Hero.transform.position + new Vector3(5, 0));
        Play.Do("wait 0.1");
        Buffs.CreateBuffer("SpeedUp", false);
        Play.Do("wait 5.5");
        Assert.False(Play.Shown("SlowCircle(Clone)"));
        Assert.Equal(1.5f, Hero.MoveSpeed, 3);
    }

    [Fact]
    public void J23_Croplands()
    {
        Play.Battle();
        var land = Play.Find<Cropland>("Cropland");
        Assert.Equal(0.1f, land.cropObjs[0].transform.localScale.x, 3);
        Play.Do("wait 1.5");
        Assert.InRange(land.cropObjs[0].transform.localScale.x, 0.3f, 0.6f); // growing towards 1 at 3 s
        ToCropland();
        var show = Play.Do("show");
        Assert.Contains("[SpellName] 收获", show);
        Assert.True(land.IsMature);
        Play.Do("wait 1.5");
        var item = Assert.Single(BufferItems);                // the plum blossom's harm buff, with its icon and countdown
        Assert.Equal(Crop.CropTypeEnum.PlumBlossom.ToString(), item.Buffer.BufferID);
        Assert.Equal(new[] { Buffer.BufferTypeEnum.PlayerHarm }, item.Buffer.BufferTypes);
        Assert.Same(GameManage.Instance.crops[2].cropSprite, item.GetComponent<Image>().sprite);
        Assert.Contains("[Time] 9", Play.Do("show"));
        Assert.False(land.IsMature); // harvested: grows again
        Assert.DoesNotContain("收获", Play.Do("show")); // the cast bar is put away
        Play.Do("wait 3");
        Assert.Single(BufferItems); // one harvest per stay
        Play.Do("wait 6.5");
        Assert.Empty(BufferItems);
    }

    [Fact]
    public void Cropland_RipeOnlyCancelAndWeight()
    {
        Play.Battle();
        var land = Play.Find<Cropland>("Cropland");
        Hero.transform.position = land.transform.position; // unripe: nothing to cast
        Play.Do("wait 1");
        Assert.DoesNotContain("收获", Play.Do("show"));
        Play.Do("wait 2.2");
        Assert.Contains("收获", Play.Do("show"));
        Hero.transform.position += Vector3.left * 2; // leaving mid-cast cancels it
        Play.Do("wait 1.5");
        Assert.DoesNotContain("收获", Play.Do("show"));
        Assert.Empty(BufferItems);

        GameManage.Instance.crops[0].Probaility = GameManage.Instance.crops[2].Probaility = 0; // only the second crop has weight
        for (int i = 0; i < 4; i++)
        {
            var plot = Object.Instantiate(land.gameObject).GetComponent<Cropland>();
            Play.Do("wait 0.1");
            Assert.Same(GameManage.Instance.crops[1].cropSprite, plot.cropObjs[0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        }
    }

    [Fact]
    public void J25_TransferDoors()
    {
        Play.Battle();
        // Round the hall's NPCs and the boss door to the south door (-6,-8.8).
        Play.Do("key D 1", "key S 8.8", "key A 0.8");
        Assert.Contains("[SpellName] 传送", Play.Do("show"));
        Play.Do("wait 0.5");
        Near(new Vector2(-5.8f, -8.8f), Hero.transform.position);
        var camera = GameCamera.Instance.transform;
        float minZ = -10;
        for (int i = 0; i < 42; i++) { Host.Frame(); minZ = Mathf.Min(minZ, camera.position.z); }
        Near(new Vector2(-10.4f, 4.4f), Hero.transform.position); // its partner
        Assert.Equal(-10, minZ, 3);                                // the camera follows in a straight line, in front of the plane
    }

    [Fact]
    public void TransferDoor_LeaveCancelsAndPairing()
    {
        Play.Battle();
        var doors = Host.SceneObjects.Select(g => g.GetComponent<TransferDoor>()).Where(d => d != null).ToArray();
        var south = doors.First(d => d.transform.position.y < 0).gameObject;
        Hero.transform.position = south.transform.position;
        Play.Do("wait 0.5");
        Hero.transform.position += Vector3.right * 2; // out before the cast ends
        Play.Do("wait 0.1");
        Assert.DoesNotContain("传送", Play.Do("show"));
        Play.Do("wait 1");
        Assert.True(Hero.transform.position.y < -8);

        var m = TransferDoorManage.Instance;
        Assert.Same(doors.First(d => d.gameObject != south).transform, m.GetTransferDoorCP(south.transform));
        Assert.Same(Hero.transform, m.GetTransferDoorCP(Hero.transform)); // not a listed door: itself
        south.GetComponent<TransferDoor>().cpObj = null; // unpaired: the hero stays
        Hero.transform.position = south.transform.position;
        Play.Do("wait 1.5");
        Near(south.transform.position, Hero.transform.position);
    }
}
