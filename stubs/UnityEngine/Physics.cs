// Stand-in for the Unity engine (UnityEngine): 2D bodies, box and circle colliders, triggers,
// raycasts and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SimulationMode2D { FixedUpdate, Update, Script }

    /// <summary>Each physics step moves a body that is not kinematic by gravity, forces and drag.</summary>
    public class Rigidbody2D : Component
    {
        public float mass = 1, gravityScale = 1, drag;
        public bool isKinematic;
        public Vector2 velocity;
        [NonSerialized] Vector2 force;

        public void AddForce(Vector2 force) => this.force += force;

        internal void Step(float deltaTime)
        {
            // A kinematic body does not move at all in this stub, even with a velocity; in Unity a
            // kinematic Rigidbody2D still moves by its velocity and only ignores gravity and
            // forces.
            if (!isKinematic)
            {
                velocity += (new Vector2(0, -9.81f * gravityScale) + force / mass) * deltaTime;
                velocity *= 1 / (1 + deltaTime * drag);
                transform.position += (Vector3)(velocity * deltaTime);
            }
            force = Vector2.zero;
        }
    }

    /// <summary>A box of size and offset, scaled with its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1), offset;

        internal Vector2 Center
        {
            get
            {
                var scale = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        internal virtual Vector2 Half
        {
            get
            {
                var scale = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
            }
        }

        internal virtual float Radius => 0;

        /// <summary>A shape is a box of half size Half, rounded by Radius (a circle has no box).</summary>
        internal bool Overlaps(Collider2D other) => Gap(Center - other.Center, Half + other.Half) <= Radius + other.Radius;
        internal bool Contains(Vector2 point) => Gap(point - Center, Half) <= Radius;

        static float Gap(Vector2 d, Vector2 half) =>
            new Vector2(MathF.Max(Mathf.Abs(d.x) - half.x, 0), MathF.Max(Mathf.Abs(d.y) - half.y, 0)).magnitude;

        /// <summary>How far along the unit direction the ray meets this shape, or infinity.</summary>
        internal float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 c = Center, h = Half;
            if (Radius > 0)
            {
                var m = origin - c;
                float b = m.x * direction.x + m.y * direction.y, k = m.x * m.x + m.y * m.y - Radius * Radius;
                if (k <= 0)
                    return 0;
                var disc = b * b - k;
                return b > 0 || disc < 0 ? float.PositiveInfinity : -b - MathF.Sqrt(disc);
            }
            float near = 0, far = float.PositiveInfinity;
            Slab(origin.x, direction.x, c.x, h.x, ref near, ref far);
            Slab(origin.y, direction.y, c.y, h.y, ref near, ref far);
            return near <= far ? near : float.PositiveInfinity;
        }

        static void Slab(float origin, float direction, float center, float half, ref float near, ref float far)
        {
            if (Mathf.Abs(direction) < 1e-9f)
            {
                if (Mathf.Abs(origin - center) > half)
                    far = -1;
                return;
            }
            float a = (center - half - origin) / direction, b = (center + half - origin) / direction;
            near = MathF.Max(near, MathF.Min(a, b));
            far = MathF.Min(far, MathF.Max(a, b));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Half => Vector2.zero;

        internal override float Radius
        {
            get
            {
                var scale = transform.lossyScale;
                return radius * MathF.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static SimulationMode2D simulationMode;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static Collider2D[] Colliders() =>
            Host.components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();

        /// <summary>The nearest collider on the mask's layers within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var unit = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in Colliders())
            {
                var along = (layerMask >> c.gameObject.layer & 1) != 0 ? c.Cast(origin, unit) : float.PositiveInfinity;
                if (along <= distance && (hit.collider == null || along < hit.distance))
                    hit = new RaycastHit2D { collider = c, point = origin + unit * along, distance = along };
            }
            return hit;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D and OnTriggerExit2D to both objects of a pair.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (var body in Host.components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToArray())
                body.Step(deltaTime);
            var all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Every pair of enabled, overlapping colliders counts here, with or without a
            // Rigidbody2D or a trigger flag, and bodies never push each other apart; Unity sends
            // trigger messages only when one collider is a trigger and a Rigidbody2D is involved,
            // and otherwise treats the contact as a collision.
            for (var i = 0; i < all.Length; i++)
                for (var j = i + 1; j < all.Length; j++)
                    if (all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
                if (Active(a) && Active(b))
                {
                    Host.SendAll(a, "OnTriggerEnter2D", b);
                    if (Active(a) && Active(b))
                        Host.SendAll(b, "OnTriggerEnter2D", a);
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray())
            {
                Host.SendAll(a, "OnTriggerExit2D", b);
                Host.SendAll(b, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static bool Active(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Reset()
        {
            simulationMode = SimulationMode2D.FixedUpdate;
            touching.Clear();
        }
    }

    /// <summary>Layers are numbered as they are first named, standing in for the project's layer settings.</summary>
    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // A name with no layer is added as a new layer in this stub, whereas Unity's
            // NameToLayer returns -1 for it.
            if (!names.Contains(layerName))
                names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }
}
