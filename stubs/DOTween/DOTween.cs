// Stand-in for DOTween (DG.Tweening): a small tween engine with only the members that src/ calls.
// Tweens capture their start value on their first Step and advance each frame by Time.deltaTime
// (the engine's frame loop calls DOTween.Step once a frame). Finished or killed tweens are removed.
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, and Evaluate treats anything but OutQuad as
    /// linear; DOTween's Ease has many more curves, such as InQuad, InOutSine and OutBack.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks; DORotate
    /// handles every mode other than Fast the FastBeyond360 way.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal UnityEngine.Object target;         // null for sequences
        internal float duration;                    // one loop
        internal int loops = 1;                     // -1 = for ever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;          // DOTween's default ease
        internal bool alive = true, playing = true, started;
        internal double time;                       // total time played
        internal float delay;                       // waited once before the first loop
        internal float inSeqAt;                     // offset inside a sequence
        internal bool seqDone;                      // reached its end in the current sequence loop

        internal double Full => loops < 0 ? double.PositiveInfinity : (double)duration * loops;

        internal abstract void Startup();
        // e: eased progress of the current loop (0..1, already mirrored for Yoyo); loop: loop index
        internal abstract void Apply(float e, int loop);

        internal virtual bool TargetGone() => !ReferenceEquals(target, null) && (UnityEngine.Object)target == null;

        // Puts the tween at time t (clamped to its full length); true when it has reached its end.
        internal bool Goto(double t)
        {
            if (!started) { started = true; Startup(); }
            bool done = duration <= 0 || t >= Full - 1e-4;   // tolerate float sums of deltaTime
            int loop; float p;
            if (done) { loop = Math.Max(loops, 1) - 1; p = 1f; }
            else { loop = (int)(t / duration); p = (float)((t - (double)loop * duration) / duration); }
            if (loops > 0 && loop >= loops) { loop = loops - 1; p = 1f; }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) p = 1f - p;
            Apply(Evaluate(ease, Math.Clamp(p, 0f, 1f)), loopType == LoopType.Incremental ? loop : 0);
            return done;
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.OutQuad: return 1f - (1f - p) * (1f - p);
                default: return p;
            }
        }

        public bool IsPlaying() => alive && playing;
        public void Play() { if (alive) playing = true; }
        public void Pause() { playing = false; }
        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            alive = false; playing = false;
        }
        // Sends the tween to its end (no effect with infinite loops); a completed tween is killed.
        public void Complete()
        {
            if (!alive || loops < 0) return;
            if (TargetGone()) { Kill(); return; }
            time = Full;
            Goto(time);
            // A completed tween is always killed in this stub; DOTween kills it only while
            // autoKill is on, which is its default, and this stub offers no SetAutoKill to turn
            // that off.
            Kill();
        }
    }

    public class Tweener : Tween
    {
        protected readonly Func<V4> get;
        readonly Action<V4> set;
        readonly V4 end;
        readonly Func<V4, V4, V4> delta;   // (start, end) -> change; plain end - start if null
        internal bool snapping;
        V4 start, change;

        internal Tweener(UnityEngine.Object target, float duration, Func<V4> get, Action<V4> set, V4 end, Func<V4, V4, V4> delta = null)
        {
            this.target = target; this.duration = duration; this.get = get; this.set = set; this.end = end; this.delta = delta;
            DOTween.tweens.Add(this);
        }

        internal override void Startup()
        {
            start = get();
            change = delta != null ? delta(start, end) : end - start;
        }

        internal override void Apply(float e, int loop) => Set(start + change * (e + loop));

        internal void Set(V4 v)
        {
            if (snapping) v = new V4(MathF.Round(v.X), MathF.Round(v.Y), MathF.Round(v.Z), MathF.Round(v.W));
            set(v);
        }
    }

    // Shakes a position around where it was when the shake started and ends back there.
    internal class ShakeTweener : Tweener
    {
        readonly Vector3 strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        V4 origin;
        V4[] points;

        internal ShakeTweener(Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
            : base(t, duration, () => DOTween.V(t.position), v => t.position = DOTween.P(v), default)
        {
            this.strength = strength; this.vibrato = vibrato; this.randomness = randomness;
            this.fadeOut = fadeOut; this.snapping = snapping; ease = Ease.Linear;
        }

        internal override void Startup()
        {
            origin = get();
            int n = Math.Max(2, (int)MathF.Round(duration * vibrato));
            points = new V4[n + 1];                  // points[0] and points[n] are the origin
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float f = fadeOut ? 1f - (float)i / n : 1f;
                float a = angle * MathF.PI / 180f;
                points[i] = new V4(MathF.Cos(a) * strength.x * f, MathF.Sin(a) * strength.y * f,
                                   UnityEngine.Random.Range(-1f, 1f) * strength.z * f, 0f);
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
        }

        internal override void Apply(float e, int loop)
        {
            int n = points.Length - 1;
            float s = e * n;
            int i = Math.Min((int)s, n - 1);
            Set(origin + V4.Lerp(points[i], points[i + 1], s - i));
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastAppendAt;
        int lastLoop = -1;

        internal Sequence() { ease = Ease.Linear; DOTween.tweens.Add(this); }

        public Sequence Append(Tween t) { Insert(duration, t); return this; }
        public Sequence Join(Tween t) { Insert(lastAppendAt, t, false); return this; }
        public Sequence AppendInterval(float interval) { duration += interval; lastAppendAt = duration; return this; }

        void Insert(float at, Tween t, bool append = true)
        {
            if (t == null) return;
            DOTween.tweens.Remove(t);                // the sequence drives it from now on
            t.inSeqAt = at;
            items.Add(t);
            if (append) lastAppendAt = at;
            duration = Math.Max(duration, at + (float)(t.loops < 0 ? t.duration : t.Full));
        }

        internal override bool TargetGone()
        {
            foreach (var t in items) if (t.TargetGone()) return true;
            return false;
        }

        internal override void Startup() { }

        internal override void Apply(float e, int loop)
        {
            if (loop != lastLoop) { lastLoop = loop; foreach (var t in items) t.seqDone = false; }
            float local = e * duration;
            foreach (var t in items)
                if (t.alive && !t.seqDone && local >= t.inSeqAt)
                    t.seqDone = t.Goto(Math.Min(local - t.inSeqAt, t.loops < 0 ? t.duration : t.Full)) || local >= duration;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// This stub lets the loop settings change at any time, even on a tween that is already
        /// running; DOTween ignores SetLoops once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>
        /// This stub lets the delay change at any time, even after the tween has started; DOTween
        /// ignores SetDelay once the tween has started.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static DG.Tweening.Sequence Sequence() => new DG.Tweening.Sequence();

        // Called by the engine's frame loop once a frame with Time.deltaTime.
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.alive) continue;
                try
                {
                    if (t.TargetGone()) t.Kill();
                    else if (t.playing)
                    {
                        // Time grows by the raw dt with no timeScale, unlike DOTween, which scales
                        // each step by the global timeScale and the tween's own.
                        t.time += dt;
                        if (t.time > t.delay && t.Goto(t.time - t.delay)) t.Kill();     // finished: no longer plays, auto-killed
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("DOTween: tween killed after an error: " + ex.Message);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => !t.alive);
        }

        internal static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0f);
        internal static Vector3 P(V4 v) => new Vector3(v.X, v.Y, v.Z);
        internal static V4 C(Color c) => new V4(c.r, c.g, c.b, c.a);
        internal static Color K(V4 v) => new Color(v.X, v.Y, v.Z, v.W);

        // RotateMode.Fast: the shortest way, so a target of 450 turns as 90.
        internal static V4 AngleDelta(V4 s, V4 e)
        {
            static float W(float a, float b) => (((b - a) % 360f) + 540f) % 360f - 180f;
            return new V4(W(s.X, e.X), W(s.Y, e.Y), W(s.Z, e.Z), 0f);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float d, Func<V4> get, Action<V4> set, V4 end, Func<V4, V4, V4> delta = null)
            => new Tweener(target, d, get, set, end, delta);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => Snap(Make(t, duration, () => DOTween.V(t.position), v => t.position = DOTween.P(v), DOTween.V(endValue)), snapping);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Snap(Make(t, duration, () => new V4(t.position.x, 0, 0, 0),
                v => { var p = t.position; p.x = v.X; t.position = p; }, new V4(endValue, 0, 0, 0)), snapping);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Snap(Make(t, duration, () => new V4(t.position.y, 0, 0, 0),
                v => { var p = t.position; p.y = v.X; t.position = p; }, new V4(endValue, 0, 0, 0)), snapping);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Snap(Make(t, duration, () => new V4(t.localPosition.y, 0, 0, 0),
                v => { var p = t.localPosition; p.y = v.X; t.localPosition = p; }, new V4(endValue, 0, 0, 0)), snapping);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Make(t, duration, () => DOTween.V(t.localScale), v => t.localScale = DOTween.P(v), DOTween.V(endValue));

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => Make(t, duration, () => new V4(t.localScale.y, 0, 0, 0),
                v => { var s = t.localScale; s.y = v.X; t.localScale = s; }, new V4(endValue, 0, 0, 0));

        // FastBeyond360 turns the whole way to the target, e.g. 450 as a turn and a quarter.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(t, duration, () => DOTween.V(t.eulerAngles), v => t.eulerAngles = DOTween.P(v),
                DOTween.V(endValue), mode == RotateMode.Fast ? DOTween.AngleDelta : null);

        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
            => new ShakeTweener(t, duration, strength, vibrato, randomness, snapping, fadeOut);

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
            => Make(r, duration, () => DOTween.C(r.color), v => r.color = DOTween.K(v), DOTween.C(endValue));

        public static Tweener DOColor(this UnityEngine.UI.Graphic g, Color endValue, float duration)
            => Make(g, duration, () => DOTween.C(g.color), v => g.color = DOTween.K(v), DOTween.C(endValue));

        static Tweener Snap(Tweener t, bool snapping) { t.snapping = snapping; return t; }
    }
}
