// Stand-in for the Unity engine's built-in components and services (UnityEngine): sprites and
// renderers, camera, animator, audio, particles, line renderer, Application, PlayerPrefs and WWW.
// Nothing renders and no sound is made: each keeps the state the scripts set, for the host to show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 0.1f, endWidth = 0.1f;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Triggers only; an event the host attaches to a trigger calls a method of the object by
    /// name after the clip's length, as the engine's clips do.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public List<string> eventTriggers = new List<string>(), eventMethods = new List<string>();
        public List<float> eventTimes = new List<float>();

        public void AddEvent(string trigger, float clipLength, string method)
        {
            eventTriggers.Add(trigger); eventTimes.Add(clipLength); eventMethods.Add(method);
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            for (int i = 0; i < eventTriggers.Count; i++)
                if (eventTriggers[i] == name)
                {
                    string method = eventMethods[i];
                    Host.After(eventTimes[i], () => { if (this != null) Host.SendToObject(gameObject, method); });
                }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>What the host can see: the last one-shot clip and when it played.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotTime;
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { lastOneShot = c; lastOneShotTime = Time.time; }
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        public static string dataPath { get; internal set; } = ".";
        public static void Quit() => Host.Quit = true;
    }

    /// <summary>Keeps its keys in a file under persistentDataPath, so settings outlive the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() => values = null;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }

        static void Set(string key, string v)
        {
            Values[key] = v;
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }

        public static void SetInt(string key, int v) => Set(key, v.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float v) => Set(key, v.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int d = 0) => Values.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : d;
        public static float GetFloat(string key, float d = 0) => Values.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : d;
        public static string GetString(string key, string d = "") => Values.TryGetValue(key, out var s) ? s : d;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    /// <summary>Reads a local file named by the URL; a missing file gives no bytes. A "!/" opens the
    /// package (dataPath) as a folder.</summary>
    public class WWW
    {
        public byte[] bytes { get; }
        public bool isDone => true;
        public WWW(string url)
        {
            string path = url;
            foreach (var prefix in new[] { "jar:file://", "file://" })
                if (path.StartsWith(prefix)) { path = path.Substring(prefix.Length); break; }
            path = path.Replace("!/", "/");
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }
    }
}
