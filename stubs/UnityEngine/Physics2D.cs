// Stand-in for the Unity engine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Physics2D): no motion is
// simulated (the scripts move objects themselves); at each fixed step overlapping colliders get
// OnTriggerEnter2D/Stay2D/Exit2D or OnCollisionEnter2D/Stay2D/Exit2D by Unity's rules, and Exit is sent when a body
// stops being simulated or a collider is disabled, deactivated or destroyed. Raycasts test the colliders' boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 WorldCenter
        {
            get
            {
                // The offset is scaled but not rotated, unlike Unity, where a collider's offset
                // turns with its transform.
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
            }
        }

        internal virtual Vector2 WorldHalfSize { get { return new Vector2(0, 0); } }

        internal bool Contains(Vector2 point)
        {
            Vector3 c = WorldCenter;
            Vector2 h = WorldHalfSize;
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = WorldCenter, b = other.WorldCenter;
            Vector2 ha = WorldHalfSize, hb = other.WorldHalfSize;
            return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
        }

        // In the physics world: enabled, on an active object, and not on a body that is switched off.
        internal bool InWorld
        {
            get
            {
                if (destroyed || !enabledValue || owner == null || !owner.activeInHierarchy) return false;
                Rigidbody2D rb = attachedRigidbody;
                return rb == null || rb.simulated;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 WorldHalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The box stays axis-aligned, because only scale is applied and the transform's
                // rotation is not. In Unity a BoxCollider2D turns with its transform, so a rotated
                // box covers a different area here than it would in Unity.
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        internal sealed class Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
        }

        internal static readonly Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        // A ray with a zero direction is a point test; otherwise the first box the segment enters is hit.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = float.MaxValue, bestZ = float.MaxValue;
            int bestOrder = -1;
            List<Collider2D> all = EngineHost.colliders.ToList();
            for (int i = 0; i < all.Count; i++)
            {
                Collider2D c = all[i];
                if (!c.InWorld || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (!Hits(c, origin, direction, distance, out d)) continue;
                float z = c.transform.position.z;
                if (d < bestDistance - 1e-6f || (Math.Abs(d - bestDistance) <= 1e-6f && (z < bestZ || (z == bestZ && i > bestOrder))))
                {
                    bestDistance = d;
                    bestZ = z;
                    bestOrder = i;
                    best = new RaycastHit2D { collider = c, distance = d, point = new Vector2(origin.x + direction.x * d, origin.y + direction.y * d) };
                }
            }
            return best;
        }

        static bool Hits(Collider2D c, Vector2 o, Vector2 dir, float distance, out float d)
        {
            d = 0;
            if (c.Contains(o)) return true;
            float len = dir.magnitude;
            if (len == 0) return false;
            Vector2 n = new Vector2(dir.x / len, dir.y / len);
            Vector3 center = c.WorldCenter;
            Vector2 h = c.WorldHalfSize;
            float tMin = 0, tMax = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, na = axis == 0 ? n.x : n.y;
                float lo = (axis == 0 ? center.x : center.y) - (axis == 0 ? h.x : h.y);
                float hi = (axis == 0 ? center.x : center.y) + (axis == 0 ? h.x : h.y);
                if (Math.Abs(na) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / na, t2 = (hi - oa) / na;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            d = tMin;
            return true;
        }

        // One physics step: finds the touching pairs and sends the Enter, Stay and Exit messages.
        internal static void Simulate()
        {
            List<Collider2D> live = EngineHost.colliders.Where(c => c.InWorld).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                Rigidbody2D ra = live[i].attachedRigidbody;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    if (!a.Overlaps(b)) continue;
                    now[(a, b)] = new Contact { a = a, b = b, trigger = trigger };
                }
            }
            foreach (var pair in contacts.ToList())
            {
                Contact old = pair.Value, current;
                if (now.TryGetValue(pair.Key, out current) && current.trigger == old.trigger) continue;
                Notify(old, "Exit");
            }
            foreach (var pair in now)
            {
                Contact old;
                bool stays = contacts.TryGetValue(pair.Key, out old) && old.trigger == pair.Value.trigger;
                Notify(pair.Value, stays ? "Stay" : "Enter");
            }
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        static void Notify(Contact c, string phase)
        {
            Deliver(c.a, c.b, c.trigger, phase);
            Deliver(c.b, c.a, c.trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.owner == null || self.owner.destroyed || !self.owner.activeInHierarchy) return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self };
            var receivers = new List<GameObject> { self.gameObject };
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) receivers.Add(rb.gameObject);
            foreach (GameObject go in receivers)
            {
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!m.destroyed) EngineHost.Send(m, message, arg);
                }
            }
        }
    }
}
