// Stand-in for the Unity engine: plain physics. Rigidbodies move by their velocity (and gravity);
// when the world boxes of two enabled colliders begin to overlap, both get OnTriggerEnter if
// either is a trigger, else OnCollisionEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        /// <summary>A continuous force on a body of mass 1, applied over this frame.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force);
        }
    }

    /// <summary>
    /// Only the other collider and its game object are given here, while Unity's Collision also
    /// reports contact points and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Overlapping bodies are never pushed apart or stopped here, unlike Unity, which resolves
        /// non-trigger contacts. A pair of colliders is reported with no Rigidbody on either side,
        /// where Unity needs one on at least one side.
        /// </summary>
        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (var go in Engine.ActiveObjects())
            {
                foreach (var c in go.components)
                {
                    if (c is Rigidbody body)
                    {
                        if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                        body.transform.position += body.velocity * Time.deltaTime;
                    }
                    else if (c is Collider col && col.enabled) colliders.Add(col);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            var begun = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.WorldBounds.Intersects(b.WorldBounds)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) begun.Add((a, b));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in begun)
            {
                // A pair is skipped if an earlier message this step disabled or removed one of them.
                if (!Live(a) || !Live(b)) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Collide(a.gameObject, "OnTriggerEnter", b);
                    Engine.Collide(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Collide(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.Collide(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }

        static bool Live(Collider c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }
    }
}
