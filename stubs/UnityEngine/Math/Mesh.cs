// Stand-in for UnityEngine.Mesh and MeshFilter (data held; normals and bounds computed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        Vector4[] m_Tangents = new Vector4[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        internal MeshFilter owner;
        public Mesh() { }
        public Bounds bounds { get; set; }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = Copy(value); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = Copy(value); } }
        static T[] Copy<T>(T[] v) { return v == null ? new T[0] : (T[])v.Clone(); }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
        }
        public int[] triangles
        {
            get { var r = new List<int>(); foreach (var s in m_SubMeshes) r.AddRange(s); return r.ToArray(); }
            set { m_SubMeshes = new List<int[]> { Check(value) }; RecalculateBounds(); }
        }
        int[] Check(IList<int> t)
        {
            if (t == null) return new int[0];
            if (t.Count % 3 != 0) throw new ArgumentException("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
            foreach (int i in t) if (i < 0 || i >= m_Vertices.Length) throw new ArgumentException("Failed setting triangles. Some indices are referencing out of bounds vertices.");
            var a = new int[t.Count]; t.CopyTo(a, 0); return a;
        }
        public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
        public void SetTriangles(int[] tris, int submesh) { SetTriangles((IList<int>)tris, submesh); }
        public void SetTriangles(List<int> tris, int submesh) { SetTriangles((IList<int>)tris, submesh); }
        void SetTriangles(IList<int> tris, int submesh) { if (submesh >= subMeshCount) subMeshCount = submesh + 1; m_SubMeshes[submesh] = Check(tris); RecalculateBounds(); }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetNormals(List<Vector3> v) { normals = v.ToArray(); }
        /// <summary>
        /// Channels other than 0 and 1 are dropped here without notice, while Unity also accepts
        /// the higher UV channels.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> v) { if (channel == 0) uv = v.ToArray(); else if (channel == 1) uv2 = v.ToArray(); }

        public void Clear() { Clear(true); }
        /// <summary>
        /// The keepVertexLayout argument is ignored in this stub, while in Unity it decides whether
        /// the mesh's vertex attribute layout is kept after the clear.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_UV2 = new Vector2[0];
            m_Colors = new Color[0]; m_Tangents = new Vector4[0]; m_SubMeshes = new List<int[]> { new int[0] }; bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 mn = m_Vertices[0], mx = m_Vertices[0];
            foreach (var v in m_Vertices) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
            var b = new Bounds(); b.SetMinMax(mn, mx); bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (var s in m_SubMeshes)
                for (int i = 0; i + 2 < s.Length; i += 3)
                {
                    Vector3 f = Vector3.Cross(m_Vertices[s[i + 1]] - m_Vertices[s[i]], m_Vertices[s[i + 2]] - m_Vertices[s[i]]);
                    n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }
        public void MarkDynamic() { }
        /// <summary>
        /// This is a no-op in this stub. After UploadMeshData(true), Unity makes the mesh data no
        /// longer readable from script, but here every array stays readable.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        internal Mesh Copy()
        {
            return new Mesh { m_Vertices = m_Vertices, m_Normals = m_Normals, m_UV = m_UV, m_UV2 = m_UV2, m_Colors = m_Colors,
                m_Tangents = m_Tangents, m_SubMeshes = new List<int[]>(m_SubMeshes), bounds = bounds };
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get
            {
                Mesh m = sharedMesh;
                if (m == null) sharedMesh = m = new Mesh { owner = this };
                else if (!ReferenceEquals(m.owner, this)) { Mesh c = m.Copy(); c.name = m.name + " Instance"; c.owner = this; sharedMesh = m = c; }
                return m;
            }
            set { sharedMesh = value; if (value != null) value.owner = this; }
        }
    }
}
