// Stands in for the Unity engine: a plain 2D physics step with boxes, triggers and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each step applies gravity, forces and impulses to bodies and moves them in sub-steps,
    /// pushing solid colliders apart. It then compares this step's contact pairs with the last to
    /// send trigger-enter and collision-exit messages, and reports particle hits by distance.
    /// </summary>
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        internal Vector2 force, impulse;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force)
            {
                force += f;
            }
            else
            {
                impulse += f;
            }
        }
    }

    /// <summary>An axis-aligned box centred on its object plus offset, size times lossyScale.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center { get { return new Vector2(transform.position.x + offset.x, transform.position.y + offset.y); } }
        internal Vector2 Half { get { return new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2); } }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        /// <summary>Distance from a point to the nearest point of the box.</summary>
        internal float Distance(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How far from the system its particles hit colliders.</summary>
        public float reach = 2;
        internal bool isPlaying;

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>
        /// Fixed, with no setter; Unity's Physics2D.gravity has this default but can be changed.
        /// </summary>
        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point) <= radius).ToArray();
        }

        static Collider2D[] Colliders()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => !c.destroyed).ToArray();
        }

        static bool Overlap(Collider2D a, Collider2D b, out float ox, out float oy)
        {
            Vector2 ca = a.Center, cb = b.Center, ha = a.Half, hb = b.Half;
            ox = ha.x + hb.x - Math.Abs(ca.x - cb.x);
            oy = ha.y + hb.y - Math.Abs(ca.y - cb.y);
            return ox > 0 && oy > 0;
        }

        internal static void Step()
        {
            float dt = Engine.Step;
            Rigidbody2D[] bodies = Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToArray();
            foreach (Rigidbody2D rb in bodies)
            {
                rb.velocity = rb.velocity + gravity * (rb.gravityScale * dt) + rb.force / rb.mass * dt + rb.impulse / rb.mass;
                rb.force = rb.impulse = Vector2.zero;
            }
            Collider2D[] all = Colliders();
            Dictionary<Collider2D, Rigidbody2D> body = all.ToDictionary(c => c, c => c.Body);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            // Moved in pieces of at most a quarter unit, so that a body stops at what it meets
            // and a trigger it only passes through still counts.
            float farthest = bodies.Select(rb => Math.Max(Math.Abs(rb.velocity.x), Math.Abs(rb.velocity.y)) * dt).DefaultIfEmpty(0).Max();
            int pieces = Math.Max(1, (int)Math.Ceiling(farthest / 0.25f));
            for (int i = 0; i < pieces; i++)
            {
                foreach (Rigidbody2D rb in bodies)
                {
                    rb.transform.position += new Vector3(rb.velocity.x * dt / pieces, rb.velocity.y * dt / pieces, 0);
                }
                Resolve(all, body, now);
                foreach (var (a, b) in all.SelectMany(a => all.Where(b => a.id < b.id).Select(b => (a, b))))
                {
                    bool sameBody = body[a] != null && body[a] == body[b];
                    if (sameBody || !(a.isTrigger || b.isTrigger) || (body[a] == null && body[b] == null) || !Overlap(a, b, out _, out _))
                    {
                        continue;
                    }
                    if (now.Add((a, b)) && !contacts.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in entered)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
            // For solids only OnCollisionExit2D is sent; Unity also sends OnCollisionEnter2D and
            // OnCollisionStay2D, and for triggers the exit and stay messages too.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && !p.Item1.isTrigger && !p.Item2.isTrigger && !p.Item1.destroyed && !p.Item2.destroyed).ToList())
            {
                Engine.Send(a.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
            }
            contacts = now;
            foreach (ParticleSystem ps in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ParticleSystem>()).Where(p => p.isPlaying && !p.destroyed).ToList())
            {
                foreach (GameObject hit in all.Where(c => c.gameObject != ps.gameObject && c.Distance(ps.transform.position) <= ps.reach).Select(c => c.gameObject).Distinct().ToList())
                {
                    // Only the system's own object gets the call, once per object within reach on
                    // every step; Unity sends it as particles hit, to the hit object as well.
                    Engine.Send(ps.gameObject, "OnParticleCollision", hit);
                }
            }
        }

        /// <summary>Pushes each body's solid colliders out of the solids they overlap.</summary>
        static void Resolve(Collider2D[] all, Dictionary<Collider2D, Rigidbody2D> body, HashSet<(Collider2D, Collider2D)> now)
        {
            foreach (Collider2D a in all.Where(c => !c.isTrigger && body[c] != null))
            {
                foreach (Collider2D b in all.Where(c => !c.isTrigger && body[c] != body[a]))
                {
                    if (Overlap(a, b, out float ox, out float oy))
                    {
                        now.Add(Pair(a, b));
                        Rigidbody2D rb = body[a];
                        if (ox < oy)
                        {
                            float side = a.Center.x < b.Center.x ? -1 : 1;
                            rb.transform.position += new Vector3(side * ox, 0, 0);
                            rb.velocity.x = rb.velocity.x * side < 0 ? 0 : rb.velocity.x;
                        }
                        else
                        {
                            float side = a.Center.y < b.Center.y ? -1 : 1;
                            rb.transform.position += new Vector3(0, side * oy, 0);
                            rb.velocity.y = rb.velocity.y * side < 0 ? 0 : rb.velocity.y;
                        }
                    }
                }
            }
        }

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? (a, b) : (b, a);
        }
    }
}
