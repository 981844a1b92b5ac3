/*
 * Reads OBJ text line by line into position, texture-coordinate and normal lists, and merges face
 * corners into one shared vertex list. Corners are deduplicated by their index triple, and
 * polygons are fan-split into triangles. Every group in the file lands in a single mesh, which is
 * placed on a new child with a Standard material before the callback receives this object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Builds a mesh from OBJ text (v, vt, vn, f; polygons fan-triangulated) as a child of this object, then hands this object on.
// As Unity's own OBJ import does, x is mirrored and the winding reversed (OBJ is right-handed).
public class OBJLoader : MonoBehaviour
{
    public void LoadOBJUtil(string objText, Action<GameObject> onLoaded)
    {
        List<Vector3> v = new List<Vector3>(), vn = new List<Vector3>(), verts = new List<Vector3>(), norms = new List<Vector3>();
        List<Vector2> vt = new List<Vector2>(), uvs = new List<Vector2>();
        List<int> tris = new List<int>();
        Dictionary<string, int> index = new Dictionary<string, int>();
        string meshName = "mesh";
        // Null text counts as empty, which still creates an empty mesh child and still runs the
        // callback.
        foreach (string raw in (objText ?? string.Empty).Split('\n'))
        {
            // Trim drops the trailing carriage return of CRLF lines, and removing empty entries
            // tolerates repeated spaces or tabs. Any other keyword, and any line too short for its
            // keyword, is skipped.
            string[] p = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            if (p[0] == "v" && p.Length > 3) v.Add(new Vector3(-F(p[1]), F(p[2]), F(p[3])));
            else if (p[0] == "vt" && p.Length > 2) vt.Add(new Vector2(F(p[1]), F(p[2])));
            else if (p[0] == "vn" && p.Length > 3) vn.Add(new Vector3(-F(p[1]), F(p[2]), F(p[3])));
            else if ((p[0] == "o" || p[0] == "g") && p.Length > 1) meshName = p[1];
            else if (p[0] == "f")
            {
                List<int> face = new List<int>();
                for (int i = 1; i < p.Length; i++)
                {
                    string[] s = p[i].Split('/');
                    // Indices are resolved against the counts read so far. A missing or empty
                    // slot, as with the texture slot in "1//3", gives -1.
                    int pos = Idx(s[0], v.Count), uv = s.Length > 1 && s[1] != "" ? Idx(s[1], vt.Count) : -1, normal = s.Length > 2 && s[2] != "" ? Idx(s[2], vn.Count) : -1, vertex;
                    // Corners that share a key reuse one vertex, while a different texture
                    // coordinate or normal makes a new vertex. For example, "3/1/2" gives the key
                    // "2/0/1".
                    string key = pos + "/" + uv + "/" + normal;
                    if (!index.TryGetValue(key, out vertex))
                    {
                        vertex = verts.Count;
                        index[key] = vertex;
                        verts.Add(v[pos]);
                        uvs.Add(uv < 0 ? Vector2.zero : vt[uv]);
                        norms.Add(normal < 0 ? Vector3.zero : vn[normal]);
                    }
                    face.Add(vertex);
                }
                // The fan is emitted as (0, i, i-1) to reverse the winding. A quad a,b,c,d becomes
                // the triangles (a,c,b) and (a,d,c).
                for (int i = 2; i < face.Count; i++)
                {
                    tris.Add(face[0]);
                    tris.Add(face[i]);
                    tris.Add(face[i - 1]);
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.name = meshName;
        mesh.vertices = verts.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = tris.ToArray();
        // File normals are used only when the file has at least one vn line. In that case, corners
        // without a normal keep a zero vector.
        if (vn.Count > 0)
            mesh.normals = norms.ToArray();
        else
            mesh.RecalculateNormals();
        GameObject child = new GameObject(meshName);
        child.transform.SetParent(transform, false);
        child.AddComponent<MeshFilter>().mesh = mesh;
        child.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        if (onLoaded != null)
            onLoaded(gameObject);
    }

    static float F(string s)
    {
        // The invariant culture reads "1.5" the same way on every device locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // OBJ indices count from 1; negative ones count back from the end of the list read so far.
    static int Idx(string s, int count)
    {
        // For example, with 5 entries read so far, "1" gives 0 and "-1" gives 4.
        int i = int.Parse(s, CultureInfo.InvariantCulture);
        return i < 0 ? count + i : i - 1;
    }
}
