// Stand-in for UnityEngine.Physics, Collider, BoxCollider, MeshCollider, Rigidbody, RaycastHit and LayerMask (ray tests against the live scene; triggers by world bounds).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table and not from the project's layer settings as in
        /// Unity. A name that is not listed here gives -1 from NameToLayer and adds no bit in
        /// GetMask.
        /// </summary>
        static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor", "Wall", "Ceiling" };
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
        public static int NameToLayer(string name) { if (string.IsNullOrEmpty(name)) return -1; return Array.IndexOf(Names, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < Names.Length ? Names[layer] : ""; }
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l != -1) m |= 1 << l; }
            return m;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public int triangleIndex { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Transform transform
        {
            get
            {
                Rigidbody r = rigidbody;
                if (r != null) return r.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    /// <summary>
    /// These values are only stored. Unlike Unity, nothing in this stub moves the body by its
    /// velocity or by gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public Collider() { Physics.HookTriggers(); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool Cast(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }

        internal bool Finish(Matrix4x4 l2w, Ray ray, Vector3 localPoint, Vector3 localNormal, float maxDistance, ref RaycastHit hit)
        {
            Vector3 p = l2w.MultiplyPoint3x4(localPoint);
            float d = Vector3.Dot(p - ray.origin, ray.direction);
            if (d < 0f || d > maxDistance) return false;
            hit.m_Collider = this; hit.point = p; hit.distance = d;
            hit.normal = l2w.inverse.transpose.MultiplyVector(localNormal).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        Bounds Local { get { return new Bounds(center, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z))); } }
        public override Bounds bounds { get { return Renderer.TransformBounds(transform.localToWorldMatrix, Local); } }

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 l2w = transform.localToWorldMatrix, w2l = l2w.inverse;
            if (w2l == Matrix4x4.zero) return false;
            Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction), mn = Local.min, mx = Local.max;
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity; int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float u = (mn[i] - o[i]) / d[i], v = (mx[i] - o[i]) / d[i];
                if (u > v) { float s = u; u = v; v = s; }
                if (u > t0) { t0 = u; axis = i; sign = d[i] > 0f ? -1f : 1f; }
                if (v < t1) t1 = v;
                if (t0 > t1) return false;
            }
            if (axis < 0 || t0 < 0f) return false;
            Vector3 n = Vector3.zero; n[axis] = sign;
            return Finish(l2w, ray, o + d * t0, n, maxDistance, ref hit);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Here convex is only stored, and Cast below always tests the mesh's own triangles. Unity
        /// tests the convex hull when this is set.
        /// </summary>
        public bool convex { get; set; }
        public override Bounds bounds { get { return sharedMesh == null ? base.bounds : Renderer.TransformBounds(transform.localToWorldMatrix, sharedMesh.bounds); } }

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (sharedMesh == null) return false;
            Matrix4x4 l2w = transform.localToWorldMatrix, w2l = l2w.inverse;
            if (w2l == Matrix4x4.zero) return false;
            Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
            Vector3[] v = sharedMesh.vertices; int[] tri = sharedMesh.triangles; Vector2[] uv = sharedMesh.uv;
            float best = float.PositiveInfinity; int bi = -1; float bu = 0f, bv = 0f;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                // det > 0: the ray meets the front (clockwise) side; back faces count only when queriesHitBackfaces.
                if (Math.Abs(det) < 1e-12f || (det < 0f && !Physics.queriesHitBackfaces)) continue;
                float inv = 1f / det; Vector3 s = o - a;
                float u = Vector3.Dot(s, p) * inv; if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) * inv; if (w < 0f || u + w > 1f) continue;
                float t = Vector3.Dot(e2, q) * inv;
                if (t >= 0f && t < best) { best = t; bi = i; bu = u; bv = w; }
            }
            if (bi < 0) return false;
            Vector3 va = v[tri[bi]], vb = v[tri[bi + 1]], vc = v[tri[bi + 2]];
            if (!Finish(l2w, ray, o + d * best, Vector3.Cross(vb - va, vc - va), maxDistance, ref hit)) return false;
            hit.triangleIndex = bi / 3;
            hit.barycentricCoordinate = new Vector3(1f - bu - bv, bu, bv);
            if (uv.Length == v.Length) hit.textureCoord = uv[tri[bi]] * (1f - bu - bv) + uv[tri[bi + 1]] * bu + uv[tri[bi + 2]] * bv;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesHitBackfaces { get; set; }

        static List<Collider> Live()
        {
            var r = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) r.Add(c);
            return r;
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                RaycastHit h;
                if (c.Cast(ray, maxDistance, out h)) hits.Add(h);
            }
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit(); bool found = false;
            foreach (var h in Cast(ray, maxDistance, layerMask, queryTriggerInteraction))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
        }

        static bool s_Hooked;
        static HashSet<Pair> s_Pairs = new HashSet<Pair>();
        internal static void HookTriggers() { if (s_Hooked) return; s_Hooked = true; StandIn.Runtime.BeforeUpdate += UpdateTriggers; }

        struct Pair : IEquatable<Pair>
        {
            public Collider a, b;
            public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        /// <summary>
        /// Trigger overlap is decided here by the colliders' world axis-aligned bounds, so a pair
        /// can enter or stay while their real shapes are apart. Unity tests the collider shapes
        /// themselves.
        /// </summary>
        static void UpdateTriggers()
        {
            List<Collider> live = Live();
            var bounds = new Bounds[live.Count]; var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++) { bounds[i] = live[i].bounds; bodies[i] = live[i].attachedRigidbody; }
            var now = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(new Pair { a = live[i], b = live[j] });
                }
            HashSet<Pair> before = s_Pairs; s_Pairs = now;
            foreach (var p in now) Send(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && p.a != null && p.b != null && p.a.gameObject.activeInHierarchy && p.b.gameObject.activeInHierarchy) Send(p, "OnTriggerExit");
        }

        static void Send(Pair p, string message) { Send(p.a, p.b, message); Send(p.b, p.a, message); }
        static void Send(Collider self, Collider other, string message)
        {
            if (self == null || other == null) return;
            GameObject g = self.gameObject;
            g.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != g) r.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
