// Stand-in for UnityEngine 2D physics (Unity engine): Physics2D raycasts meet the enabled colliders of active objects by their bounds (nothing else is queried); each frame a simulated Rigidbody2D moves by its velocity and trigger contacts (circles as circles, other shapes by their bounds) send OnTriggerEnter2D/OnTriggerExit2D, and two solid colliders, one on a dynamic body, that meet send OnCollisionEnter2D/OnCollisionExit2D; forces and collision responses are not simulated (bodies pass through each other).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        // the enabled colliders and bodies of active objects, and the trigger contacts of the last step
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(), touching = new HashSet<(Collider2D, Collider2D)>();
        // the same for two solid colliders that meet
        static readonly HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>(), meeting = new HashSet<(Collider2D, Collider2D)>();

        const int DefaultRaycastLayers = ~(1 << 2); // all but Ignore Raycast

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Raycast(origin, direction, distance, layerMask, float.NegativeInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) => Raycast(origin, direction, distance, layerMask, minDepth, float.PositiveInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return hits.Length > 0 ? hits[0] : default;
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) => RaycastAll(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);

        // The colliders that the ray (a point when the direction is zero) meets within the distance, nearest first (then nearest the camera).
        static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            var hits = new List<(RaycastHit2D hit, float z)>();
            // (the enabled colliders, kept as they are switched on, in the order of their objects, as a search of the loaded scenes finds them)
            foreach (Collider2D c in colliders.Where(c => c.isActiveAndEnabled && c.gameObject.inLoadedScene).OrderBy(c => c.gameObject.CreationId).ThenBy(c => c.gameObject.components.IndexOf(c)).ToList())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                Bounds b = c.bounds;
                // slab test of the segment against the box
                float enter = 0f, exit = dir == Vector2.zero ? 0f : distance;
                bool missed = false;
                for (int axis = 0; axis < 2 && !missed; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (d == 0f) { missed = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    enter = Mathf.Max(enter, t1);
                    exit = Mathf.Min(exit, t2);
                    missed = enter > exit;
                }
                if (missed) continue;
                hits.Add((new RaycastHit2D { collider = c, point = origin + dir * enter, distance = enter, normal = -dir }, z));
            }
            hits.Sort((a, b) => a.hit.distance != b.hit.distance ? a.hit.distance.CompareTo(b.hit.distance) : a.z.CompareTo(b.z));
            return hits.ConvertAll(h => h.hit).ToArray();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => IgnoreCollision(collider1, collider2, true);
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore) ignoredPairs.Add((collider1, collider2)); else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
        }
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) =>
            ignoredPairs.Contains((collider1, collider2)) || ignoredPairs.Contains((collider2, collider1));

        // The physics step of a frame (after FixedUpdate): bodies move by their velocity; then a trigger and another collider,
        // one of them on a body, that start to overlap get OnTriggerEnter2D, and those that part get OnTriggerExit2D.
        internal static void Simulate(float deltaTime)
        {
            foreach (var body in bodies)
                if (body.simulated && body.bodyType != RigidbodyType2D.Static && body.velocity != Vector2.zero) body.position += body.velocity * deltaTime;
            if (bodies.Count == 0 && contacts.Count == 0 && collisions.Count == 0) return;
            int n = colliders.Count;
            var live = colliders.ToArray();
            var attached = new Rigidbody2D[n];
            var box = new Bounds?[n];
            for (int i = 0; i < n; i++) attached[i] = live[i].AttachedBody();
            for (int i = 0; i < n; i++)
            {
                if (attached[i] == null || !attached[i].simulated) continue;
                for (int j = 0; j < n; j++)
                {
                    // each pair once, not two colliders of one body, and a collider on a body left out of the simulation is not there
                    if (j == i || attached[j] == attached[i] || attached[j] != null && (j < i || !attached[j].simulated)) continue;
                    bool solid = !live[i].isTrigger && !live[j].isTrigger;
                    if (solid && attached[i].bodyType != RigidbodyType2D.Dynamic && (attached[j] == null || attached[j].bodyType != RigidbodyType2D.Dynamic)) continue;
                    if (!Overlap(live[i], box[i] ??= live[i].bounds, live[j], box[j] ??= live[j].bounds) || GetIgnoreCollision(live[i], live[j])) continue;
                    (solid ? meeting : touching).Add(live[i].CreationId < live[j].CreationId ? (live[i], live[j]) : (live[j], live[i]));
                }
            }
            foreach (var pair in contacts.ToArray())
                if (!touching.Contains(pair) && contacts.Remove(pair)) Send("OnTriggerExit2D", pair);
            foreach (var pair in touching)
                // (not one disabled by an earlier message of this step)
                if (pair.Item1.isActiveAndEnabled && pair.Item2.isActiveAndEnabled && contacts.Add(pair)) Send("OnTriggerEnter2D", pair);
            touching.Clear();
            foreach (var pair in collisions.ToArray())
                if (!meeting.Contains(pair) && collisions.Remove(pair)) SendCollision("OnCollisionExit2D", pair);
            foreach (var pair in meeting)
                if (pair.Item1.isActiveAndEnabled && pair.Item2.isActiveAndEnabled && collisions.Add(pair)) SendCollision("OnCollisionEnter2D", pair);
            meeting.Clear();
        }

        // circles as circles, the other shapes by their bounds
        static bool Overlap(Collider2D a, Bounds ba, Collider2D b, Bounds bb)
        {
            if (ba.min.x >= bb.max.x || bb.min.x >= ba.max.x || ba.min.y >= bb.max.y || bb.min.y >= ba.max.y) return false;
            if (a is CircleCollider2D && b is CircleCollider2D) return ((Vector2)(ba.center - bb.center)).magnitude < ba.extents.x + bb.extents.x;
            if (b is CircleCollider2D) (ba, bb, a) = (bb, ba, b);
            if (!(a is CircleCollider2D)) return true;
            Vector2 c = ba.center, nearest = new Vector2(Mathf.Clamp(c.x, bb.min.x, bb.max.x), Mathf.Clamp(c.y, bb.min.y, bb.max.y));
            return (c - nearest).magnitude < ba.extents.x;
        }

        // A collider that is disabled, deactivated or destroyed parts from its contacts at once (as Physics2D.callbacksOnDisable).
        internal static void Part(Collider2D collider)
        {
            foreach (var pair in contacts.ToArray())
                if ((ReferenceEquals(pair.Item1, collider) || ReferenceEquals(pair.Item2, collider)) && contacts.Remove(pair)) Send("OnTriggerExit2D", pair);
            foreach (var pair in collisions.ToArray())
                if ((ReferenceEquals(pair.Item1, collider) || ReferenceEquals(pair.Item2, collider)) && collisions.Remove(pair)) SendCollision("OnCollisionExit2D", pair);
        }

        // each side is told of the other's collider
        static void SendCollision(string message, (Collider2D, Collider2D) pair)
        {
            Send(message, pair.Item1, new Collision2D { collider = pair.Item2 });
            Send(message, pair.Item2, new Collision2D { collider = pair.Item1 });
        }

        static void Send(string message, (Collider2D, Collider2D) pair)
        {
            Send(message, pair.Item1, pair.Item2);
            // (a contact that the first side's message ended at once is not entered on the other)
            if (message == "OnTriggerExit2D" || contacts.Contains(pair)) Send(message, pair.Item2, pair.Item1);
        }

        // to the collider's object and, if it is another, its body's object (disabled scripts too, as Unity does)
        static void Send(string message, Collider2D self, object other)
        {
            if (!self) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = self.AttachedBody();
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() { contacts.Clear(); touching.Clear(); collisions.Clear(); meeting.Clear(); colliders.Clear(); bodies.Clear(); }
    }

    public class Rigidbody2D : Component
    {
        internal override void OnEnableInternal() => Physics2D.bodies.Add(this);
        internal override void OnDisableInternal() => Physics2D.bodies.Remove(this);

        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 position) => this.position = position;
        // Forces are not integrated.
        public void AddForce(Vector2 force) { }
        public void AddForce(Vector2 force, ForceMode2D mode) { }
        public void AddRelativeForce(Vector2 relativeForce) { }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
        public bool OverlapPoint(Vector2 point) => false;
        internal override void OnEnableInternal() => Physics2D.colliders.Add(this);
        internal override void OnDisableInternal() { Physics2D.colliders.Remove(this); Physics2D.Part(this); }
        // the body on this object or the nearest one above it
        internal Rigidbody2D AttachedBody()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var body = t.gameObject.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0f));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, new Vector3(radius * 2f, radius * 2f, 0f));
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] paths = { new Vector2[0] };
        public Vector2[] points { get => (Vector2[])paths[0].Clone(); set => paths[0] = (Vector2[])value.Clone(); }
        public void SetPath(int index, Vector2[] points) => paths[index] = (Vector2[])points.Clone();
        public void SetPath(int index, List<Vector2> points) => paths[index] = points.ToArray();
        public override Bounds bounds
        {
            get
            {
                var pts = paths[0];
                if (pts.Length == 0) return base.bounds;
                Vector2 min = pts[0], max = pts[0];
                foreach (var p in pts) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
                var origin = transform.position + (Vector3)offset;
                var b = new Bounds();
                b.SetMinMax(origin + (Vector3)min, origin + (Vector3)max);
                return b;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public T GetComponent<T>() => collider != null ? collider.GetComponent<T>() : default;
    }
}
