// Stand-in for the Unity engine: plain 2D physics. Bodies fall and move by their velocity, boxes are
// world axis-aligned, solid boxes of moving bodies are pushed out of still ones, contacts send the
// Enter and Exit messages, and rays cross the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        /// <summary>
        /// Angular velocity and inertia are stored, but the step never reads them, so bodies never
        /// turn here, unlike Unity, which rotates dynamic bodies.
        /// </summary>
        public float angularVelocity;
        public float inertia;
        /// <summary>
        /// Constraints are stored, but the step never reads them. Unity uses them to stop frozen
        /// motion; here freezing has no effect.
        /// </summary>
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// The body that moves this one: the nearest body above it in the hierarchy (a wheel rides
        /// with its creature), else itself.
        /// </summary>
        internal Rigidbody2D mover
        {
            get
            {
                Transform parent = transform.parent;
                Rigidbody2D above = parent != null ? parent.GetComponentInParent<Rigidbody2D>() : null;
                return above != null ? above.mover : this;
            }
        }
    }

    /// <summary>
    /// An empty body: this joint binds nothing, unlike Unity's, which holds two bodies together at
    /// an anchor. Here a child body simply rides with the body above it (see mover).
    /// </summary>
    public class HingeJoint2D : Behaviour { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal abstract Box box { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Box box
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // Rotation is ignored, so the box stays axis-aligned in world space, unlike
                // Unity's box, which turns with its transform.
                return new Box(transform.TransformPoint(offset), new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)));
            }
        }
    }

    internal struct Box
    {
        public Vector2 min;
        public Vector2 max;

        public Box(Vector2 center, Vector2 size)
        {
            min = center - size / 2;
            max = center + size / 2;
        }

        /// <summary>
        /// How far the two boxes overlap on each axis; negative for a gap.
        /// </summary>
        public Vector2 Overlap(Box other)
        {
            return new Vector2(Math.Min(max.x, other.max.x) - Math.Max(min.x, other.min.x),
                               Math.Min(max.y, other.max.y) - Math.Max(min.y, other.min.y));
        }
    }

    public class Collision2D
    {
        /// <summary>
        /// The other collider of the contact.
        /// </summary>
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>();

        /// <summary>
        /// The host fills the layer table.
        /// </summary>
        public static void SetLayer(int layer, string name) { s_layers[name] = layer; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return s_layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        const float TOUCH = 0.001f;

        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static readonly List<(Collider2D, Collider2D)> s_contacts = new List<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();

        /// <summary>
        /// The project's layer collision matrix: colliders on these two layers never touch.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_ignoredLayers.Add((layer1, layer2));
            s_ignoredLayers.Add((layer2, layer1));
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            return s_ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>
        /// Every active collider the segment crosses, triggers too, nearest first; an origin inside a
        /// box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.All<Collider2D>())
            {
                if (!c.enabled || c.gameObject.layer < 0 || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Box box = c.box;
                float enter = 0, exit = distance;
                if (Slab(origin.x, dir.x, box.min.x, box.max.x, ref enter, ref exit) &&
                    Slab(origin.y, dir.y, box.min.y, box.max.y, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * enter, distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        /// <summary>
        /// One fixed step: gravity, motion, push-out, then the contact messages.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>().ToList())
            {
                if (body.mover != body)
                    continue;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    body.velocity += gravity * body.gravityScale * dt;
                if (body.bodyType != RigidbodyType2D.Static)
                    body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<Collider2D> colliders = Engine.All<Collider2D>().Where(c => c.enabled).ToList();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Rigidbody2D[] movers = bodies.Select(b => b != null ? b.mover : null).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                PushOut(i, colliders, movers);

            Box[] boxes = colliders.Select(c => c.box).ToArray();
            bool[] moving = movers.Select(m => m != null && m.bodyType != RigidbodyType2D.Static).ToArray();
            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] == bodies[j] || !(moving[i] || moving[j]) || Ignored(colliders[i], colliders[j]))
                        continue;
                    Vector2 overlap = boxes[i].Overlap(boxes[j]);
                    if (overlap.x >= -TOUCH && overlap.y >= -TOUCH)
                        touching.Add((colliders[i], colliders[j]));
                }
            }
            List<(Collider2D, Collider2D)> ended = s_contacts.Except(touching).ToList();
            List<(Collider2D, Collider2D)> started = touching.Except(s_contacts).ToList();
            s_contacts.Clear();
            s_contacts.AddRange(touching);
            foreach ((Collider2D a, Collider2D b) in ended)
                Notify(a, b, "Exit");
            foreach ((Collider2D a, Collider2D b) in started)
                Notify(a, b, "Enter");
        }

        /// <summary>
        /// Moves a dynamic body's solid box out of still solid boxes along the shallower axis, or up
        /// onto a low step; the body loses its velocity on that axis.
        /// </summary>
        static void PushOut(int index, List<Collider2D> colliders, Rigidbody2D[] movers)
        {
            Collider2D solid = colliders[index];
            Rigidbody2D body = movers[index];
            if (solid.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic)
                return;
            for (int j = 0; j < colliders.Count; j++)
            {
                Collider2D other = colliders[j];
                // Dynamic bodies are never pushed out of one another, unlike Unity, where two
                // solid dynamic bodies collide. They still touch for the Enter and Exit messages.
                if (other.isTrigger || Ignored(solid, other) || (movers[j] != null && (movers[j] == body || movers[j].bodyType == RigidbodyType2D.Dynamic)))
                    continue;
                Box box = solid.box, still = other.box;
                float left = box.max.x - still.min.x, right = still.max.x - box.min.x;
                float down = box.max.y - still.min.y, up = still.max.y - box.min.y;
                if (left <= 0 || right <= 0 || down <= 0 || up <= 0)
                    continue;
                // A step lower than half the box is climbed, as a rolling wheel would.
                if (Math.Min(left, right) < Math.Min(down, up) && up > (box.max.y - box.min.y) / 2)
                {
                    body.transform.position += new Vector3(left < right ? -left : right, 0, 0);
                    body.velocity.x = 0;
                }
                else
                {
                    body.transform.position += new Vector3(0, down < up ? -down : up, 0);
                    body.velocity.y = 0;
                }
            }
        }

        /// <summary>
        /// Both sides hear of the contact, on the collider's object and on its body's object.
        /// </summary>
        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.m_destroyed || !self.gameObject.activeInHierarchy)
                return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? (object)other : new Collision2D { collider = other };
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Engine.SendToObject(body.gameObject, message, arg);
        }
    }
}
