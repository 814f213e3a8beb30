// Stand-in for the Unity engine's 2D physics (UnityEngine): circle and box colliders, trigger and
// collision messages, OverlapCircleNonAlloc and Raycast. Shapes follow the object's scale; boxes
// are axis-aligned. Nothing is pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale2(offset, transform.lossyScale);
        internal virtual bool Overlaps(Collider2D other) => false;
        internal virtual bool ContainsCircle(Vector2 c, float r) => false;
        internal virtual float? RayHit(Vector2 o, Vector2 d, float max) => null;
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override bool Overlaps(Collider2D other) => other is CircleCollider2D c
            ? (Center - c.Center).magnitude < WorldRadius + c.WorldRadius
            : other.ContainsCircle(Center, WorldRadius);
        internal override bool ContainsCircle(Vector2 c, float r) => (Center - c).magnitude < WorldRadius + r;
        internal override float? RayHit(Vector2 o, Vector2 d, float max)
        {
            Vector2 m = o - Center;
            float r = WorldRadius, b = m.x * d.x + m.y * d.y, c = m.sqrMagnitude - r * r;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 && t <= max ? t : (float?)null;
        }
    }

    /// <summary>
    /// Boxes here ignore the transform's rotation and stay axis-aligned, whereas Unity's
    /// BoxCollider2D turns with the object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
        internal override bool Overlaps(Collider2D other)
        {
            if (other is BoxCollider2D b)
            {
                Vector2 d = Center - b.Center, h = Half + b.Half;
                return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
            }
            return other.Overlaps(this);
        }
        internal override bool ContainsCircle(Vector2 c, float r)
        {
            Vector2 h = Half, p = Center;
            float nx = Mathf.Clamp(c.x, p.x - h.x, p.x + h.x), ny = Mathf.Clamp(c.y, p.y - h.y, p.y + h.y);
            return (new Vector2(nx, ny) - c).magnitude < r || (Math.Abs(c.x - p.x) <= h.x && Math.Abs(c.y - p.y) <= h.y);
        }
        internal override float? RayHit(Vector2 o, Vector2 d, float max)
        {
            Vector2 lo = Center - Half, hi = Center + Half;
            float tmin = 0, tmax = max;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, l = i == 0 ? lo.x : lo.y, h = i == 0 ? hi.x : hi.y;
                if (Math.Abs(di) < 1e-8f) { if (oi < l || oi > h) return null; continue; }
                float t1 = (l - oi) / di, t2 = (h - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other collider is given here, while Unity's Collision2D also reports contact
        /// points, relative velocity and the rigidbody involved.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Host.LayerIndex(name);
        public static int GetMask(params string[] names) => names.Select(Host.LayerIndex).Where(i => i >= 0).Aggregate(0, (m, i) => m | (1 << i));
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> All(int mask = -1) => Host.SceneObjects.SelectMany(g => g.GetComponents<Collider2D>())
            .Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0).ToList();

        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        /// <summary>Each frame: enter, stay and exit messages for every overlapping pair.</summary>
        internal static void Step()
        {
            var cols = All();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Any two live colliders on unrelated objects exchange messages in this stub,
                    // with no Rigidbody2D needed, and solid colliders are never pushed apart.
                    // Unity, by contrast, sends no contact callbacks unless at least one side has
                    // a Rigidbody2D, and it separates non-trigger bodies.
                    if (a.gameObject == b.gameObject || Related(a.transform, b.transform) || !a.Overlaps(b)) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger, entered = !touching.Contains(key);
                    Pair(a, b, trigger, entered);
                }
            foreach (var (a, b) in touching.Where(k => !now.Contains(k)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                string msg = trigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
                if (!a.gameObject.destroyed) Host.SendToObject(a.gameObject, msg, trigger ? (object)b : new Collision2D { collider = b });
                if (!b.gameObject.destroyed) Host.SendToObject(b.gameObject, msg, trigger ? (object)a : new Collision2D { collider = a });
            }
            touching = now;
        }

        static void Pair(Collider2D a, Collider2D b, bool trigger, bool entered)
        {
            string msg = (trigger ? "OnTrigger" : "OnCollision") + (entered ? "Enter2D" : "Stay2D");
            if (a.Live && b.Live) Host.SendToObject(a.gameObject, msg, trigger ? (object)b : new Collision2D { collider = b });
            if (a.Live && b.Live) Host.SendToObject(b.gameObject, msg, trigger ? (object)a : new Collision2D { collider = a });
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
        {
            int n = 0;
            foreach (var c in All(layerMask))
            {
                if (n >= results.Length) break;
                if (c.ContainsCircle(point, radius)) results[n++] = c;
            }
            return n;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            var hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in All(layerMask))
            {
                var t = c.RayHit(origin, d, distance);
                // The hit here sets only the collider, point and distance, whereas Unity's
                // RaycastHit2D also gives the surface normal and the fraction along the ray.
                if (t.HasValue && t.Value < best) { best = t.Value; hit = new RaycastHit2D { collider = c, distance = t.Value, point = origin + d * t.Value }; }
            }
            return hit;
        }
    }
}
