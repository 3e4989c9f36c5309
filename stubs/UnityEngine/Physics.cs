// Stand-in for Unity's Collider, BoxCollider, Physics.Raycast, Ray and RaycastHit: axis-aligned boxes, trigger enter after each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal Vector3 c, s = Vector3.one;
        public bool isTrigger { get; set; }
        internal Vector3 Min { get { return transform.position + c - Half; } }
        internal Vector3 Max { get { return transform.position + c + Half; } }
        Vector3 Half { get { Vector3 h = Vector3.Scale(s, transform.localScale) * 0.5f; return new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get { return c; } set { c = value; } }
        public Vector3 size { get { return s; } set { s = value; } }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is Collider col && !col.destroyed) list.Add(col);
            return list;
        }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider col in Active())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Vector3 min = col.Min, max = col.Max;
                // Starting t0 at 0 means a ray whose origin lies inside a box hits it at distance
                // 0, unlike Unity, where raycasts do not detect colliders that contain the origin.
                float t0 = 0, t1 = maxDistance;
                for (int i = 0; i < 3 && t0 <= t1; i++)
                {
                    float o = At(ray.origin, i), d = At(ray.direction, i);
                    if (Math.Abs(d) < 1e-8f) { if (o < At(min, i) || o > At(max, i)) t0 = float.PositiveInfinity; continue; }
                    float a = (At(min, i) - o) / d, b = (At(max, i) - o) / d;
                    t0 = Math.Max(t0, Math.Min(a, b));
                    t1 = Math.Min(t1, Math.Max(a, b));
                }
                if (t0 <= t1 && t0 < best)
                {
                    best = t0;
                    hitInfo = new RaycastHit { collider = col, distance = t0, point = ray.origin + ray.direction * t0 };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Step()
        {
            List<Collider> list = Active();
            var min = list.ConvertAll(c => c.Min);
            var max = list.ConvertAll(c => c.Max);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    // No Rigidbody is needed for a trigger pair here, unlike Unity, which sends
                    // trigger messages only when one of the two objects has one.
                    if (!list[i].isTrigger && !list[j].isTrigger || list[i].gameObject == list[j].gameObject) continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
                    now.Add((list[i], list[j]));
                    if (!touching.Contains((list[i], list[j]))) entered.Add((list[i], list[j]));
                }
            touching = now;
            // Only OnTriggerEnter is sent, unlike Unity, which also sends OnTriggerStay and
            // OnTriggerExit.
            foreach (var (a, b) in entered) { Enter(a, b); Enter(b, a); }
        }

        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, "OnTriggerEnter", new[] { typeof(Collider) }, new object[] { other });
        }

        internal static void Reset() { touching.Clear(); }
    }
}
