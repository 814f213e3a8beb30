// The typed commands, one a line, as the engine's devices would deliver them (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static float F(string s) => float.Parse(s, Inv);
    // A static argument that the scene gives a button, e.g. false for a property setter.
    static object Arg(string s) => bool.TryParse(s, out var b) ? b : int.TryParse(s, out var i) ? i : (object)s;

    /// <summary>Starts the game: the host's builders, the save folder, scene 0.</summary>
    public static void Boot(string dataPath, int seed = 1)
    {
        Host.Boot(dataPath, seed);
        Scenes.Register();
        Host.Open(0);
    }

    /// <summary>Runs one command; returns what it prints.</summary>
    public static string Run(string line)
    {
        var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        switch (a[0])
        {
            case "wait": Host.Run(F(a[1])); break;
            case "key":
                var k = Enum.Parse<KeyCode>(a[1], true);
                Input.SetKey(k, true); Host.Run(F(a[2])); Input.SetKey(k, false); Host.Frame(); break;
            case "press": Input.PressKey(Enum.Parse<KeyCode>(a[1], true)); Host.Frame(); break;
            case "click": Host.Click(a[1], a[2], a.Skip(3).Select(Arg).ToArray()); Host.Frame(); break;
            case "drag": Drag(a[1], new Vector2(F(a[2]), F(a[3])), false); Host.Frame(); break;
            case "release": Drag(a[1], Vector2.zero, true); Host.Frame(); break;
            case "slider": Find(a[1]).GetComponent<Slider>().value = F(a[2]); Host.Frame(); break;
            case "mouse":
                Input.SetMouse(new Vector3(F(a[1]), F(a[2]), 0), a.Length > 3 ? a[3] == "down" : (bool?)null); Host.Frame(); break;
            case "scroll": Input.SetScroll(F(a[1])); Host.Frame(); break;
            case "touch":
                if (a[1] == "end") Input.SetTouches();
                else Input.SetTouches(Enumerable.Range(0, (a.Length - 1) / 2).Select(i => new Vector2(F(a[1 + 2 * i]), F(a[2 + 2 * i]))).ToArray());
                Host.Frame(); break;
            case "show": return Show();
            case "quit": Host.Quit = true; break;
            default: return "unknown command: " + a[0];
        }
        return "";
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static Vector2 dragStart, dragAt;

    /// <summary>A pointer pressed on the object and moved by offset, or let go.</summary>
    static void Drag(string name, Vector2 offset, bool release)
    {
        var go = Find(name);
        var data = new PointerEventData();
        if (!release)
        {
            dragStart = go.transform.position;
            dragAt = dragStart + offset;
            data.pressPosition = dragStart; data.position = dragStart;
            foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            data.position = dragAt;
            foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
        }
        else
        {
            data.pressPosition = dragStart; data.position = dragAt;
            foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }
    }

    /// <summary>What the screen holds: active objects and positions, UI texts, what is playing.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene " + Host.CurrentScene + ", t=" + Time.time.ToString("F2", Inv));
        foreach (var g in Host.SceneObjects.Where(g => g.activeInHierarchy && !(g.transform is RectTransform)))
            sb.AppendLine("  " + g.name + " " + ((Vector2)g.transform.position) + Icon(g.GetComponent<SpriteRenderer>() is { enabled: true } r ? r.sprite : null, g));
        foreach (var t in Host.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()).Where(t => t.text != ""))
            sb.AppendLine("  [" + t.name + "] " + t.text.Replace("\n", " / "));
        foreach (var i in Host.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Image>()).Where(i => i.enabled && Icon(i.sprite, i.gameObject) != ""))
            sb.AppendLine("  [" + i.name + "]" + Icon(i.sprite, i.gameObject));
        foreach (var s in Host.SceneObjects.SelectMany(g => g.GetComponents<AudioSource>()))
        {
            if (s.isPlaying) sb.AppendLine("  playing " + s.clip.name + (s.loop ? " (loop)" : "") + " volume " + s.volume.ToString("F2", Inv));
            if (s.lastOneShot != null && Time.time - s.lastOneShotTime < 1) sb.AppendLine("  sound " + s.lastOneShot.name);
        }
        foreach (var m in Host.SceneObjects.SelectMany(g => g.GetComponents<SoundManage>()).Select(s => s.audioMixer).Where(m => m != null))
            sb.AppendLine("  mixer " + string.Join(", ", new[] { "masterVolume", "bgmVolume", "effectVolume" }
                .Select(p => p + " " + (m.GetFloat(p, out var db) ? db.ToString("F1", Inv) + " dB" : "unset"))));
        return sb.ToString();
    }

    /// <summary>The sprite an object shows, where it is not named after the object (as the start names most).</summary>
    static string Icon(Sprite sprite, GameObject g) => sprite == null || sprite.name == g.name.Replace("(Clone)", "") ? "" : " " + sprite.name;
}
