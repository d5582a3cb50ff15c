// Stand-in for the game engine's 2D physics (UnityEngine), plain: dynamic bodies move by their
// velocity; when a dynamic body's collider starts to overlap another enabled collider, both objects
// are told (collision or trigger) and the moving body stops. No gravity, no bouncing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum RigidbodyConstraints2D { None, FreezeRotation }

    public enum CapsuleDirection2D { Vertical, Horizontal }

    /// <summary>
    /// Unlike Unity's body, this one has no mass, drag or gravity, so its velocity changes only
    /// through AddForce, a new contact or direct setting.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;

        public Vector2 position { get { return transform.position; } }

        /// <summary>
        /// A force acts for one fixed step on a body of mass 1.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
                velocity = velocity + force * Engine.frameTime;
        }

        /// <summary>
        /// The transform moves at once here; Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = position; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        /// <summary>
        /// The shape in world space: a convex outline (one point, a segment or a polygon) grown by
        /// a radius.
        /// </summary>
        internal abstract Vector2[] Outline(out float radius);

        internal float Scale()
        {
            Vector3 s = transform.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2[] Outline(out float r)
        {
            r = radius * Scale();
            return new Vector2[] { transform.TransformPoint(offset) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] Outline(out float r)
        {
            r = 0;
            float w = size.x / 2, h = size.y / 2;
            return new Vector2[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h) }
                .Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        public CapsuleDirection2D direction;

        internal override Vector2[] Outline(out float r)
        {
            bool horizontal = direction == CapsuleDirection2D.Horizontal;
            float length = horizontal ? size.x : size.y;
            float thickness = horizontal ? size.y : size.x;
            float half = Math.Max(0, (length - thickness) / 2);
            r = thickness / 2 * Scale();
            Vector2 axis = horizontal ? new Vector2(half, 0) : new Vector2(0, half);
            return new Vector2[] { transform.TransformPoint(offset - axis), transform.TransformPoint(offset + axis) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0.5f) };

        internal override Vector2[] Outline(out float r)
        {
            r = 0;
            return points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        private static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        private static List<Collider2D> Colliders()
        {
            return Engine.LiveObjects(false).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            // The layer mask is ignored and the first matching collider in list order is returned,
            // whereas Unity filters by layer and reports the hit nearest to start.
            Collider2D hit = Colliders().FirstOrDefault(c => Distance(new[] { start, end }, c.Outline(out float r)) < r + 1e-6f);
            return new RaycastHit2D { transform = hit == null ? null : hit.transform };
        }

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.LiveObjects(false).Select(g => g.GetComponent<Rigidbody2D>())
                .Where(b => b != null && b.bodyType == RigidbodyType2D.Dynamic).ToList();
            foreach (Rigidbody2D body in bodies)
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            List<Collider2D> colliders = Colliders();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            List<Tuple<Collider2D, Collider2D>> started = new List<Tuple<Collider2D, Collider2D>>();
            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D a in colliders.Where(c => c.gameObject == body.gameObject))
                {
                    foreach (Collider2D b in colliders.Where(c => c.gameObject != body.gameObject))
                    {
                        var pair = Tuple.Create(a, b);
                        var reverse = Tuple.Create(b, a);
                        if (!Overlap(a, b))
                        {
                            touching.Remove(pair);
                            touching.Remove(reverse);
                        }
                        else if (!touching.Contains(pair) && !touching.Contains(reverse))
                        {
                            touching.Add(pair);
                            started.Add(pair);
                            // The body is stopped even when one of the colliders is a trigger,
                            // whereas in Unity a trigger never blocks movement.
                            body.velocity = new Vector2(0, 0);
                        }
                    }
                }
            }
            foreach (var pair in started)
            {
                Tell(pair.Item1, pair.Item2);
                Tell(pair.Item2, pair.Item1);
            }
        }

        /// <summary>
        /// Sends the start of a contact to the scripts on the collider's object.
        /// </summary>
        private static void Tell(Collider2D self, Collider2D other)
        {
            if (self == null || other == null)
                return;
            bool trigger = self.isTrigger || other.isTrigger;
            Vector2 point = (Centre(self) + Centre(other)) * 0.5f;
            object message = trigger ? other : (object)new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point } } };
            // Only the Enter messages are sent; Unity also sends Stay and Exit messages, which
            // this stub never does.
            foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb != null && mb.awoken)
                    Engine.Send(mb, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", message);
            }
        }

        private static Vector2 Centre(Collider2D c)
        {
            Vector2[] points = c.Outline(out float r);
            return new Vector2(points.Average(p => p.x), points.Average(p => p.y));
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2[] pa = a.Outline(out float ra);
            Vector2[] pb = b.Outline(out float rb);
            float d = Distance(pa, pb);
            return d <= 0 || d < ra + rb;
        }

        /// <summary>
        /// The distance between two convex outlines, 0 where they cross or one holds the other.
        /// </summary>
        private static float Distance(Vector2[] a, Vector2[] b)
        {
            if (Inside(b[0], a) || Inside(a[0], b))
                return 0;
            float best = float.MaxValue;
            foreach (var ea in Edges(a))
            {
                foreach (var eb in Edges(b))
                    best = Math.Min(best, SegmentDistance(ea.Item1, ea.Item2, eb.Item1, eb.Item2));
            }
            return best;
        }

        private static IEnumerable<Tuple<Vector2, Vector2>> Edges(Vector2[] p)
        {
            if (p.Length == 1)
                yield return Tuple.Create(p[0], p[0]);
            else if (p.Length == 2)
                yield return Tuple.Create(p[0], p[1]);
            else
            {
                for (int i = 0; i < p.Length; i++)
                    yield return Tuple.Create(p[i], p[(i + 1) % p.Length]);
            }
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

        private static bool Inside(Vector2 point, Vector2[] polygon)
        {
            if (polygon.Length < 3)
                return false;
            bool anyPositive = false, anyNegative = false;
            for (int i = 0; i < polygon.Length; i++)
            {
                float c = Cross(polygon[i], polygon[(i + 1) % polygon.Length], point);
                anyPositive |= c > 0;
                anyNegative |= c < 0;
            }
            return !(anyPositive && anyNegative);
        }

        private static float PointDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.x * ab.x + ab.y * ab.y;
            float t = len == 0 ? 0 : Math.Clamp(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len, 0, 1);
            Vector2 d = p - (a + ab * t);
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y);
        }

        private static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(a, b, c), d2 = Cross(a, b, d), d3 = Cross(c, d, a), d4 = Cross(c, d, b);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
                return 0;
            return Math.Min(Math.Min(PointDistance(a, c, d), PointDistance(b, c, d)), Math.Min(PointDistance(c, a, b), PointDistance(d, a, b)));
        }
    }
}
