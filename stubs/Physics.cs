// Stand-in for Unity's 2D physics (UnityEngine): Rigidbody2D, box colliders, contact messages,
// Physics2D.Raycast and LayerMask. Top-down: no gravity, no push-apart. Written for this project;
// it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float linearDamping;

        /// <summary>Mass 1: the impulse is added to the velocity as it is.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => linearVelocity += force;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of size, centred on its transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 apart = transform.position - other.transform.position;
            return Math.Abs(apart.x) < (size.x + other.size.x) / 2 && Math.Abs(apart.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(name => Array.IndexOf(Engine.layers, name)).Where(layer => layer >= 0).Sum(layer => 1 << layer);
    }

    public static class Physics2D
    {
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

        static List<BoxCollider2D> Colliders() =>
            Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest collider on a layer of the mask that the ray crosses; one around the origin counts.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 centre = box.transform.position;
                float near = 0, far = distance;
                bool Slab(float start, float step, float low, float high)
                {
                    if (step == 0) return start >= low && start <= high;
                    float enter = (low - start) / step, exit = (high - start) / step;
                    near = Math.Max(near, Math.Min(enter, exit));
                    far = Math.Min(far, Math.Max(enter, exit));
                    return near <= far;
                }
                if (Slab(origin.x, direction.x, centre.x - box.size.x / 2, centre.x + box.size.x / 2)
                    && Slab(origin.y, direction.y, centre.y - box.size.y / 2, centre.y + box.size.y / 2))
                {
                    distance = near;
                    hit.collider = box;
                }
            }
            return hit;
        }

        /// <summary>One physics step: bodies move and are damped, then overlapping colliders get Enter, later Stay.</summary>
        internal static void Simulate()
        {
            foreach (var body in Engine.scene.SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                body.transform.position += (Vector3)(body.linearVelocity * Time.fixedDeltaTime);
                body.linearVelocity *= 1f / (1f + Time.fixedDeltaTime * body.linearDamping);
            }
            var colliders = Colliders();
            var was = touching;
            touching = new();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) touching.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in touching)
            {
                string phase = was.Contains((a, b)) ? "Stay2D" : "Enter2D";
                Contact(a, b, phase);
                Contact(b, a, phase);
            }
        }

        /// <summary>Sent to every behaviour of the object that declares it, enabled or not.</summary>
        static void Contact(Collider2D self, Collider2D other, string phase)
        {
            if (self == null) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                behaviour.Send((trigger ? "OnTrigger" : "OnCollision") + phase, argument);
        }
    }
}
