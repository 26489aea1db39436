// Stand-in for Unity's 2D physics queries (Unity engine): LinecastAll and OverlapPointAll test the enabled BoxCollider2D of
// active objects as boxes of their size, centred on the object's position and turned by its z rotation. Rigidbody2D keeps
// its settings; no body is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        /// <summary>
        /// The point in the box's own frame: centred on it and turned back by its z rotation.
        /// </summary>
        Vector2 ToLocal(Vector2 point)
        {
            Vector2 d = point - (Vector2)transform.position;
            double angle = transform.eulerAngles.z * Math.PI / 180.0;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector2(d.x * cos + d.y * sin, -d.x * sin + d.y * cos);
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 p = ToLocal(point);
            return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
        }

        /// <summary>
        /// Clips the segment against the box's slabs; gives the fraction of the segment where it enters, or -1.
        /// </summary>
        internal float Intersect(Vector2 start, Vector2 end)
        {
            Vector2 a = ToLocal(start), b = ToLocal(end);
            float enter = 0f, exit = 1f;
            float[] from = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, half = { size.x / 2, size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (delta[i] == 0)
                {
                    if (Math.Abs(from[i]) > half[i]) return -1f;
                    continue;
                }
                float t1 = (-half[i] - from[i]) / delta[i], t2 = (half[i] - from[i]) / delta[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public float distance { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        /// <summary>
        /// No body is simulated, so there is nothing to put to sleep.
        /// </summary>
        public void Sleep()
        {
        }
    }

    public static class Physics2D
    {
        static IEnumerable<BoxCollider2D> Colliders()
        {
            return Engine.ActiveObjects().SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(c => c.enabled);
        }

        /// <summary>
        /// Every collider the segment touches, nearest first; one the segment starts in counts at distance 0.
        /// </summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            float length = Vector2.Distance(start, end);
            foreach (BoxCollider2D c in Colliders())
            {
                float t = c.Intersect(start, end);
                if (t < 0) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = t * length });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Colliders().Where(c => c.Contains(point)).ToArray<Collider2D>();
        }
    }
}
