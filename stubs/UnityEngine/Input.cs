// Stand-in for the Unity engine's input devices (UnityEngine.Input): keys, mouse, wheel and touches,
// fed by the host a frame at a time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public int fingerId { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();
        static bool mouseHeld, mouseBefore, mouseDown;
        static float scroll, scrollNow;
        static Touch[] touches = new Touch[0];
        static Vector2[] touchFeed = new Vector2[0];

        internal static void Reset()
        {
            held.Clear(); before.Clear(); down.Clear(); once.Clear();
            mouseHeld = mouseBefore = mouseDown = false; scroll = scrollNow = 0;
            touches = new Touch[0]; touchFeed = new Vector2[0];
            mousePosition = Vector3.zero;
        }

        // ---- host side ----
        public static void SetKey(KeyCode k, bool isHeld) { if (isHeld) held.Add(k); else held.Remove(k); }
        /// <summary>Down for one frame.</summary>
        public static void PressKey(KeyCode k) { held.Add(k); once.Add(k); }
        public static void SetMouse(Vector3 position, bool? button = null) { mousePosition = position; if (button.HasValue) mouseHeld = button.Value; }
        public static void SetScroll(float delta) => scroll = delta;
        /// <summary>The fingers now on the screen; none lifts them all.</summary>
        public static void SetTouches(params Vector2[] positions) => touchFeed = positions;

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (var k in held) if (!before.Contains(k)) down.Add(k);
            mouseDown = mouseHeld && !mouseBefore;
            scrollNow = scroll; scroll = 0;
            var next = new List<Touch>();
            var live = touches.Where(t => t.phase != TouchPhase.Ended).ToArray();
            for (int i = 0; i < touchFeed.Length; i++)
            {
                if (i < live.Length)
                {
                    var d = touchFeed[i] - live[i].position;
                    next.Add(new Touch { fingerId = i, position = touchFeed[i], deltaPosition = d, phase = d.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary });
                }
                else next.Add(new Touch { fingerId = i, position = touchFeed[i], phase = TouchPhase.Began });
            }
            for (int i = touchFeed.Length; i < live.Length; i++)
                next.Add(new Touch { fingerId = i, position = live[i].position, phase = TouchPhase.Ended });
            touches = next.ToArray();
        }

        internal static void EndFrame()
        {
            before.Clear(); before.UnionWith(held);
            foreach (var k in once) held.Remove(k);
            once.Clear();
            mouseBefore = mouseHeld;
        }

        // ---- script side ----
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        /// <summary>
        /// Only button 0 is tracked in this stub, so any other index reads false; Unity also
        /// reports the right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only the scroll-wheel axis gives a value in this stub and every other name gives 0,
        /// unlike Unity, which reads configured axes such as Horizontal and throws for an unknown
        /// name.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scrollNow : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }
}
