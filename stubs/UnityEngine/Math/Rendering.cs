// Stand-in for UnityEngine.Renderer, MeshRenderer, LineRenderer, Material, Shader, ParticleSystem, Graphics and GL (values held, nothing drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Mats = new Material[0];
        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_Mats.Length > 0 ? m_Mats[0] : null; }
            set { var m = m_Mats.Length == 0 ? new Material[1] : (Material[])m_Mats.Clone(); m[0] = value; m_Mats = m; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Mats.Clone(); }
            set { m_Mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        public Material material
        {
            get { if (m_Mats.Length == 0) m_Mats = new[] { new Material((Shader)null) { name = "Default-Material" } }; return Instance(0); }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { var r = new Material[m_Mats.Length]; for (int i = 0; i < r.Length; i++) r[i] = Instance(i); return r; }
            set { sharedMaterials = value; }
        }
        Material Instance(int i)
        {
            Material m = m_Mats[i];
            if (m == null || ReferenceEquals(m.owner, this)) return m;
            m_Mats = (Material[])m_Mats.Clone();
            m_Mats[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
            return m_Mats[i];
        }

        /// <summary>
        /// In this stub the base Renderer gives a zero-size box at the transform's position.
        /// Unity's Renderer.bounds is the world-space box around the drawn geometry. MeshRenderer
        /// and LineRenderer below override it.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal static Bounds TransformBounds(Matrix4x4 m, Bounds b)
        {
            Vector3 c = m.MultiplyPoint3x4(b.center), e = b.extents, r = Vector3.zero;
            for (int i = 0; i < 3; i++) r[i] = Math.Abs(m[i, 0]) * e.x + Math.Abs(m[i, 1]) * e.y + Math.Abs(m[i, 2]) * e.z;
            return new Bounds(c, r * 2f);
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                if (f == null || f.sharedMesh == null) return base.bounds;
                return TransformBounds(transform.localToWorldMatrix, f.sharedMesh.bounds);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, Math.Max(0, value)); } }
        public void SetPosition(int index, Vector3 p) { m_Positions = (Vector3[])m_Positions.Clone(); m_Positions[index] = p; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] p) { m_Positions = (Vector3[])m_Positions.Clone(); Array.Copy(p, m_Positions, Math.Min(p.Length, m_Positions.Length)); }
        public int GetPositions(Vector3[] p) { int n = Math.Min(p.Length, m_Positions.Length); Array.Copy(m_Positions, p, n); return n; }
        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0) return base.bounds;
                Matrix4x4 m = useWorldSpace ? Matrix4x4.identity : transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(m_Positions[0]), Vector3.zero);
                foreach (var p in m_Positions) b.Encapsulate(m.MultiplyPoint3x4(p));
                return b;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        internal Renderer owner;

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
            m_Keywords.UnionWith(source.m_Keywords);
        }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_Props) m_Props[kv.Key] = kv.Value; }

        T Get<T>(string n, T d) { object v; return m_Props.TryGetValue(n, out v) && v is T ? (T)v : d; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        /// <summary>
        /// In this stub this is true only for names already set on this material, plus _Color and
        /// _MainTex, whatever the shader. Unity answers from the properties that the material's
        /// shader declares.
        /// </summary>
        public bool HasProperty(string n) { return m_Props.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }
        public void SetColor(string n, Color v) { m_Props[n] = v; }
        public Color GetColor(string n) { return Get(n, n == "_Color" ? Color.white : Color.clear); }
        public void SetFloat(string n, float v) { m_Props[n] = v; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetInt(string n, int v) { m_Props[n] = (float)v; }
        public int GetInt(string n) { return (int)Get(n, 0f); }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public void SetMatrix(string n, Matrix4x4 v) { m_Props[n] = v; }
        public Matrix4x4 GetMatrix(string n) { return Get(n, Matrix4x4.identity); }
        public void SetTexture(string n, Texture v) { m_Props[n] = v; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTextureScale(string n, Vector2 v) { m_Props[n + "_ST.scale"] = v; }
        public Vector2 GetTextureScale(string n) { return Get(n + "_ST.scale", Vector2.one); }
        public void SetTextureOffset(string n, Vector2 v) { m_Props[n + "_ST.offset"] = v; }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_ST.offset", Vector2.zero); }
        public void EnableKeyword(string k) { m_Keywords.Add(k); }
        public void DisableKeyword(string k) { m_Keywords.Remove(k); }
        public bool IsKeywordEnabled(string k) { return m_Keywords.Contains(k); }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> Found = new Dictionary<string, Shader>();
        Shader() { }
        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name gives a new, empty shader that is cached under that name. Unity's
            // Shader.Find returns null when no shader has that name.
            if (!Found.TryGetValue(name, out s) || s == null) Found[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// Returns the string's hash code, not one of Unity's property IDs, so the numbers will not
        /// match the ones Unity gives for the same name.
        /// </summary>
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public float remainingLifetime { get; set; }
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Every Blit overload does nothing here, so dest keeps its contents. Unity draws source
        /// into dest, through mat and pass when they are given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
    }
}
