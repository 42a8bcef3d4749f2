// Stand-in for the Unity engine, not Unity: plain 2D physics. Bodies fall and move by their velocity,
// colliders are axis-aligned boxes, and contacts send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        private Vector2 force;

        // Mass is 1: an impulse changes the velocity at once, a force over the next physics step.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force;
            else this.force += force;
        }

        internal void Move(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        /// <summary>
        /// These boxes ignore the object's rotation and scale, which Unity's colliders follow.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public class BoxCollider2D : Collider2D { }
    /// <summary>
    /// A capsule is treated as a plain box of its size, without Unity's rounded ends.
    /// </summary>
    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; }
        internal Collision2D(Collider2D collider) => this.collider = collider;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);
        // Colliders this close count as touching.
        private const float contactOffset = 0.01f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        // The project's layer collision matrix: these two layers neither push nor touch each other.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        private static bool Meet(Collider2D a, Collider2D b) =>
            a.gameObject != b.gameObject && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        private static IEnumerable<Collider2D> Colliders() =>
            Host.Active<Collider2D>().Where(c => c.enabled);

        private static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        private static float Overlap(float aMin, float aMax, float bMin, float bMax) => Math.Min(aMax, bMax) - Math.Max(aMin, bMin);

        /// <summary>
        /// The angle is ignored, so the box stays axis-aligned where Unity would turn it; the first
        /// matching collider in scene order is returned.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Vector2 min = point - size * 0.5f, max = point + size * 0.5f;
            return Colliders().FirstOrDefault(c => InMask(c, layerMask)
                && Overlap(c.min.x, c.max.x, min.x, max.x) >= 0 && Overlap(c.min.y, c.max.y, min.y, max.y) >= 0);
        }

        // The nearest collider along the ray; one that holds the origin is hit at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in Colliders().Where(c => InMask(c, layerMask)))
            {
                float enter = 0, exit = distance;
                foreach (var (o, d, lo, hi) in new[] { (origin.x, direction.x, c.min.x, c.max.x), (origin.y, direction.y, c.min.y, c.max.y) })
                {
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < lo || o > hi) exit = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                {
                    hit.transform = c.transform;
                    distance = enter;
                }
            }
            return hit;
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders().ToList();
            foreach (var body in Host.Active<Rigidbody2D>().ToList())
            {
                body.Move(dt);
                // Only colliders on the body's own object are pushed out, while Unity also counts
                // a child object's colliders as part of its parent's body.
                foreach (var a in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    PushOut(body, a, colliders.Where(b => Meet(a, b) && !b.isTrigger).ToList());
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Meet(a, b) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Overlap(a.min.x, a.max.x, b.min.x, b.max.x) > -contactOffset && Overlap(a.min.y, a.max.y, b.min.y, b.max.y) > -contactOffset)
                        touching.Add((a, b));
                }
            foreach (var pair in touching) Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Except(touching).Where(p => p.Item1 && p.Item2)) Send(pair, "Exit");
            contacts = touching;
        }

        // Out of each solid collider, largest overlap first, along the axis of least overlap.
        private static void PushOut(Rigidbody2D body, Collider2D a, List<Collider2D> solids)
        {
            for (int n = 0; n < solids.Count; n++)
            {
                var (b, x, y) = solids.Select(b => (b, x: Overlap(a.min.x, a.max.x, b.min.x, b.max.x), y: Overlap(a.min.y, a.max.y, b.min.y, b.max.y)))
                    .Where(o => o.x > 0 && o.y > 0).OrderByDescending(o => o.x * o.y).FirstOrDefault();
                if (b == null) return;
                // Each push zeroes the velocity along that axis and applies no friction or bounce,
                // while Unity's default material has friction.
                if (x < y)
                {
                    body.transform.position += new Vector3(a.min.x + a.max.x < b.min.x + b.max.x ? -x : x, 0);
                    body.velocity.x = 0;
                }
                else
                {
                    body.transform.position += new Vector3(0, a.min.y + a.max.y < b.min.y + b.max.y ? -y : y);
                    body.velocity.y = 0;
                }
            }
        }

        // To the scripts on both objects: OnTrigger… when either collider is a trigger, else OnCollision….
        private static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var script in self.GetComponents<MonoBehaviour>())
                    Host.Send(script, message, trigger ? other : new Collision2D(other));
        }
    }
}
