// Stand-in for the Unity engine's player loop and scene loading (UnityEngine, UnityEngine.SceneManagement).
// The host (the start in example/, or a test) registers a builder per scene index and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static List<GameObject> scene = new List<GameObject>();
        static readonly List<Component> awakeQueue = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float at, Object obj)> timedDestroys = new List<(float, Object)>();
        static readonly List<(float at, Action act)> timed = new List<(float, Action)>();
        static int building, pendingScene = -1;
        internal static bool MakingPrefab;

        /// <summary>
        /// Every frame lasts exactly 1/60 s in this stub, so Time.deltaTime never changes; in Unity
        /// it follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static int CurrentScene { get; private set; } = -1;
        public static bool Quit { get; set; }
        public static IEnumerable<GameObject> SceneObjects => scene.Where(g => !g.destroyed).ToList();

        /// <summary>Resets the engine: destroys the running scene, clears time, input and the seed.</summary>
        public static void Boot(string savePath, int seed = 1)
        {
            foreach (var g in scene) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            ClearScene();
            pendingScene = -1; CurrentScene = -1; Quit = false;
            Time.time = 0; Time.deltaTime = FrameTime; Time.frameCount = 0;
            Directory.CreateDirectory(savePath);
            Application.persistentDataPath = savePath;
            Application.dataPath = AppContext.BaseDirectory.TrimEnd('/');
            PlayerPrefs.Reload();
            // Each Boot reseeds Random with the given seed (1 by default), so runs repeat exactly;
            // Unity seeds its generator differently each run.
            Random.InitState(seed);
            Input.Reset();
        }

        public static void Register(int index, Action builder) => builders[index] = builder;

        /// <summary>Builds scene index now; Awake waits until the builder returns.</summary>
        public static void Open(int index)
        {
            foreach (var g in scene.ToList()) DestroyNow(g);
            ClearScene();
            CurrentScene = index;
            if (!builders.TryGetValue(index, out var build)) throw new InvalidOperationException("no builder for scene " + index);
            building++;
            try { build(); } finally { building--; }
            var queue = awakeQueue.ToList();
            awakeQueue.Clear();
            foreach (var c in queue) TryAwake(c);
        }

        static void ClearScene()
        {
            scene = new List<GameObject>();
            awakeQueue.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); timed.Clear();
            Physics2D.Reset();
        }

        internal static void RequestScene(int index) => pendingScene = index;

        /// <summary>A template outside the scene: no Awake, Start or Update; Find and physics don't see it.</summary>
        public static GameObject Prefab(string name)
        {
            MakingPrefab = true;
            try { return new GameObject(name); } finally { MakingPrefab = false; }
        }

        static readonly List<string> layers = new List<string> { "Default" };
        public static int Layer(string name)
        {
            int i = layers.IndexOf(name);
            if (i < 0) { layers.Add(name); i = layers.Count - 1; }
            return i;
        }
        internal static int LayerIndex(string name) => layers.IndexOf(name);

        /// <summary>A button on that object calls its handler, as the scene wires it.</summary>
        public static void Click(string objectName, string method, params object[] args)
        {
            StartPending();
            var go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
            foreach (var c in go.components)
            {
                var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null) { Invoke(c, m, args); return; }
            }
            throw new ArgumentException("no handler " + method + " on " + objectName);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;
            Input.BeginFrame();
            LoadPending(); // asked for between frames (a click is handled after that frame's physics)
            var behaviours = Live().ToList();
            StartPending();
            foreach (var b in behaviours) if (b.started && Runs(b)) Send(b, "Update");
            foreach (var (at, act) in timed.Where(t => t.at <= Time.time + 1e-5f).ToList())
            {
                timed.Remove((at, act));
                try { act(); } catch (Exception e) { Report(e); }
            }
            foreach (var b in behaviours)
                foreach (var co in b.coroutines.ToList())
                    if (!b.destroyed && b.gameObject.activeInHierarchy && !co.done && Due(co)) StepCoroutine(b, co);
            foreach (var b in behaviours) if (b.started && Runs(b)) Send(b, "LateUpdate");
            // Physics steps once per frame, after LateUpdate and the coroutines; Unity runs its
            // fixed-step physics before Update, as often per frame as the fixed timestep needs,
            // which can be zero or several times.
            Physics2D.Step();
            DG.Tweening.DOTween.Step(FrameTime);
            foreach (var (at, obj) in timedDestroys.Where(t => t.at <= Time.time + 1e-5f).ToList())
            {
                timedDestroys.Remove((at, obj));
                destroyQueue.Add(obj);
            }
            var dq = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in dq) DestroyNow(o);
            Input.EndFrame();
            LoadPending();
        }

        static void LoadPending()
        {
            if (pendingScene < 0) return;
            int s = pendingScene; pendingScene = -1; Open(s); StartPending();
        }

        /// <summary>Start for behaviours that have not had it: before each frame's Updates, right after a scene
        /// loads and before a click, so nothing the player sees or clicks in a scene precedes its Starts.</summary>
        static void StartPending()
        {
            foreach (var b in Live().ToList())
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        static IEnumerable<MonoBehaviour> Live() =>
            scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken);

        /// <summary>Calls in seconds from now; used for animation events.</summary>
        internal static void After(float seconds, Action act) => timed.Add((Time.time + seconds, act));

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            var m = FindMessage(c.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            Invoke(c, m, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                if (!c.destroyed) Send(c, name, args);
        }

        static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        // ---------- coroutines ----------
        static bool Due(Coroutine co) => co.stepped < Time.frameCount && (co.waitFor != null ? co.waitFor.done : Time.time + 1e-5f >= co.waitUntil);

        internal static void StepCoroutine(MonoBehaviour owner, Coroutine co)
        {
            co.waitFor = null;
            co.waitUntil = 0;
            co.stepped = Time.frameCount;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; co.stack.Clear(); }
                if (co.done) return;
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case Coroutine other: co.waitFor = other; return;
                    // Any other yielded value resumes on the next frame, so WaitForEndOfFrame,
                    // WaitForFixedUpdate or a custom yield instruction acts like null in this
                    // stub; Unity resumes WaitForEndOfFrame later in the same frame and holds a
                    // custom yield instruction until its keepWaiting turns false.
                    default: return;
                }
            }
            co.done = true;
            owner.coroutines.Remove(co);
        }

        // ---------- lifetime ----------
        internal static void AddToScene(GameObject go) => scene.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset || !(c is MonoBehaviour)) return;
            if (building > 0) awakeQueue.Add(c);
            else TryAwake(c);
        }

        static void TryAwake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
        }

        internal static void OnActivated(GameObject go)
        {
            if (go.isAsset) return;
            var list = go.GetComponentsInChildren<MonoBehaviour>();
            if (building > 0) awakeQueue.AddRange(list);
            else foreach (var c in list) TryAwake(c);
        }

        internal static void Spawned(GameObject root)
        {
            if (root.isAsset) return;
            void Add(GameObject g) { scene.Add(g); foreach (var c in g.transform.children) Add(c.gameObject); }
            Add(root);
            OnActivated(root);
        }

        internal static void MoveToAssets(GameObject go)
        {
            void Mark(GameObject g) { g.isAsset = true; scene.Remove(g); foreach (var c in g.transform.children) Mark(c.gameObject); }
            Mark(go);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t > 0) timedDestroys.Add((Time.time + t, o));
            else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList())
                {
                    // Only OnDestroy is sent, and only to behaviours that had Awake; Unity also
                    // sends OnDisable before it to each behaviour that was enabled and active.
                    if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                    c.destroyed = true;
                }
                g.destroyed = true;
                g.transform.parentT?.children.Remove(g.transform);
                scene.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Ends the frame (asked between frames, as by a click, starts the next) by destroying the scene
        /// and building scene index with the host's builder, before the next physics step.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
    }
}
