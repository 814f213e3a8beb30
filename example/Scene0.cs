// Scene 0, the main menu: MainGame with SoundManage and the exit dialog (also used by scenes 1 and 3),
// the about and sound panels, and the hero with a door named AdventureMode that opens the map.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void MainMenu()
    {
        var game = Menu(-1);
        var about = Kit.Obj("AboutPanel").AddComponent<AboutPanel>();
        about.aboutPanelObj = Hidden("AboutPanelObj", about.transform);
        Kit.Text("AboutText", about.aboutPanelObj.transform, "Surreal Adventures");

        var sound = Kit.Obj("SoundPanel").AddComponent<SoundPanel>();
        var panel = sound.soundPanelObj = Hidden("SoundPanelObj", sound.transform);
        Slider S(string n) { var s = Kit.Ui(n, panel.transform).AddComponent<Slider>(); s.maxValue = 100; return s; }
        sound.masterSlider = S("MasterSlider"); sound.masterVolumeText = Kit.Text("MasterVolumeText", panel.transform);
        sound.bgmSlider = S("BgmSlider"); sound.bgmVolumeText = Kit.Text("BgmVolumeText", panel.transform);
        sound.effectSlider = S("EffectSlider"); sound.effectVolumeText = Kit.Text("EffectVolumeText", panel.transform);

        // The hero walks with WASD (or the joystick); its heart HUD is not part of the menu, so it stays off.
        var stick = Stick<PlayerControl>("PlayerControl", "Knob");
        var score = Kit.Obj("UIScoreShow").AddComponent<UIScoreShow>();
        score.enabled = false;
        var hero = Kit.Obj("player", null, Vector3.zero, "Player").Layer("Player");
        hero.Renderer(); hero.Circle(0.3f, false); hero.AddComponent<Animator>();
        var p = hero.AddComponent<player>();
        p.playerControl = stick; p.uiScoreShow = score; p.ani = hero.GetComponent<Animator>();
        var door = Kit.Obj("AdventureMode", null, new Vector3(3, 0, 0));
        door.Renderer(); door.Box(1, 1, true);
        game.playertransform = hero.transform; game.AdvenModeDoorTrans = door.transform;
    }

    /// <summary>MainGame (menu buttons), SoundManage and the exit dialog going to exitType (-1 quits).</summary>
    static MainGame Menu(int exitType)
    {
        Sound();
        var game = Kit.Obj("MainGame").AddComponent<MainGame>();
        var exit = Kit.Obj("ExitGamePanel").AddComponent<ExitGamePanel>();
        exit.ExitTypeValue = exitType;
        exit.ExitGamePanelObj = Hidden("ExitGamePanelObj", exit.transform);
        exit.SpeakObj = Kit.Ui("Speak", exit.ExitGamePanelObj.transform);
        exit.speakText = Kit.Text("SpeakText", exit.SpeakObj.transform);
        exit.TextExitBtnText = Kit.Text("ExitBtnText", exit.ExitGamePanelObj.transform);
        return game;
    }

    /// <summary>A 200 × 200 joystick whose content is its knob, as PlayerControl and SkillControl are laid out.</summary>
    static T Stick<T>(string name, string knob, Transform parent = null) where T : ScrollRect
    {
        var stick = Kit.Ui(name, parent).AddComponent<T>();
        ((RectTransform)stick.transform).sizeDelta = new Vector2(200, 200);
        stick.content = (RectTransform)Kit.Ui(knob, stick.transform).transform;
        return stick;
    }

    /// <summary>A panel that starts hidden, as its script's Start leaves it.</summary>
    static GameObject Hidden(string name, Transform parent)
    {
        var go = Kit.Ui(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>SoundManage with a Normal and a Boss bgm, a clip for every effect, two sources and a mixer.</summary>
    static SoundManage Sound()
    {
        var go = Kit.Obj("SoundManage");
        var s = go.AddComponent<SoundManage>();
        s.bgms = new List<SoundManage.BgmSound>();
        foreach (SoundManage.BgmTypeEnum t in System.Enum.GetValues(typeof(SoundManage.BgmTypeEnum)))
            s.bgms.Add(new SoundManage.BgmSound { BgmType = t, BgmSoundClip = new AudioClip("bgm" + t) });
        s.effectSounds = new List<SoundManage.EffectSound>();
        foreach (SoundManage.SoundTypeEnum t in System.Enum.GetValues(typeof(SoundManage.SoundTypeEnum)))
            s.effectSounds.Add(new SoundManage.EffectSound { SoundType = t, EffectSoundClip = new AudioClip(t.ToString()) });
        s.audioSourceBGM = go.AddComponent<AudioSource>();
        s.audioSourceEffect = go.AddComponent<AudioSource>();
        s.audioMixer = new UnityEngine.Audio.AudioMixer();
        s.Set("minDistance", 2f).Set("maxDiatance", 12f);
        return s;
    }
}
