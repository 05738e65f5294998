// Stand-in for UnityEngine 2D physics (Unity engine): Physics2D raycasts meet the enabled colliders of active objects by their bounds (nothing else is queried), Rigidbody2D and the Collider2D family hold their state, nothing is simulated.
using System.Collections.Generic;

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
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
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
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 position) => this.position = position;
        // No simulation: forces are not integrated.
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
