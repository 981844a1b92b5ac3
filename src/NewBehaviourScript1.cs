/*
 * Lets the user click screen points and, once there are at least four, places copies of a prefab
 * at points derived from them. Update adds each left click to a list and removes the latest one on
 * a right click. The L key hands the first four points to GetPointers. GetPointers projects them
 * into world space and builds one plane normal per pair of center and other point.
 * FindGroundNormal then solves for a direction from those three normals. One marker goes at the
 * center and three more two units away along derived directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewBehaviourScript1 : MonoBehaviour
{
    public GameObject go;
    /// <summary>
    /// Screen-space click positions in click order. GetPointers reads the first four as center,
    /// vertical and two horizontal points.
    /// </summary>
    private List<Vector2> vector2s;
    // Start is called before the first frame update
    void Start()
    {
        vector2s = new List<Vector2>();
    }

    // Update is called once per frame
    void Update()
    {
        // Reads and logs this object's mesh bounds size every frame, so the object needs a
        // MeshFilter.
        Vector3 size = this.GetComponent<MeshFilter>().mesh.bounds.size;
        Debug.Log(size);
        if (Input.GetKeyDown(KeyCode.K))
        {
            LoadingController.Instance.SwitchScene("3");
        }
        if (Input.GetMouseButtonDown(0))
        {
           
            Debug.Log(Input.mousePosition.x + "   " + Input.mousePosition.y);
            Vector2 vector2 = Input.mousePosition;
            vector2s.Add(vector2);
        }
        if (Input.GetMouseButtonDown(1))
        {
            if (vector2s.Count > 0)
            {
                // Only the latest point is removed, so points can be corrected one at a time. On
                // an empty list nothing happens.
                vector2s.RemoveAt(vector2s.Count - 1);
                Debug.Log(vector2s.Count);
            }
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            // Points after the fourth are ignored. 10 is the camera distance at which the screen
            // points are unprojected.
            if (vector2s.Count >= 4)
            {
                Vector3[] v = GetPointers(vector2s[0], vector2s[1], vector2s[2], vector2s[3], 10);
                Debug.Log(v[1]-v[0]);
                // TransformPoint treats each returned point as local to this object. Every copy is
                // rotated so its up axis lies along v[1] - v[0], which is the ground-normal
                // offset.
                Instantiate(go, this.transform.TransformPoint(v[0]), Quaternion.FromToRotation(Vector3.up, v[1] - v[0]));
                Instantiate(go, this.transform.TransformPoint(v[1]), Quaternion.FromToRotation(Vector3.up, v[1] - v[0]));
                Instantiate(go, this.transform.TransformPoint(v[2]), Quaternion.FromToRotation(Vector3.up, v[1] - v[0]));
                Instantiate(go, this.transform.TransformPoint(v[3]), Quaternion.FromToRotation(Vector3.up, v[1] - v[0]));
            }
        }
    }




    /// <summary>
    /// Returns an unnormalized direction perpendicular to plane1_normal, taken from a root of a
    /// quadratic built from all three normals. It returns Vector3.zero when the discriminant is
    /// below -0.001, and (0, 1, 0) when the x solve divides by zero.
    /// </summary>
    Vector3 FindGroundNormal(Vector3 plane1_normal, Vector3 plane2_normal, Vector3 plane3_normal)
    {
        float a = plane1_normal.x;
        float b = plane1_normal.y;
        float c = plane1_normal.z;
        float d = plane2_normal.x;
        float e = plane2_normal.y;
        float f = plane2_normal.z;
        float g = plane3_normal.x;
        float h = plane3_normal.y;
        float i = plane3_normal.z;

        float yy, zz;
        float m = 0;
        float n = 1;
        float j, k, l;
        // Special case when y is the largest component of the first normal. Candidates have the
        // form (0, 1, t), where t solves j t² + k t + l = 0, and zz and yy are its two roots.
        if ((Mathf.Abs(b) >= Mathf.Abs(a)) && (Mathf.Abs(b) >= Mathf.Abs(c)))
        {

            j = d * g + e * h;
            k = (i * e + f * h) * (-1);
            l = i * f + d * g;
            float fi = Mathf.Pow(k, 2) - 4 * j * l;
            // A discriminant slightly below zero, e.g. -0.0005, is treated as rounding and set to
            // 0. That clamped value fails fi > 0, so the general solve below runs instead.
            if ((fi > -0.001) && (fi < 0))
            {
                fi = 0;
            }
            if (fi > 0)
            {
                zz = (k + Mathf.Sqrt(fi)) * -1 / (2 * j);
                yy = (Mathf.Sqrt(fi) - k) / (2 * j);
                Debug.Log(-1 * zz * c + "  " + -1 * yy * c);

                // A root is kept only if (0, 1, root) is perpendicular to the first normal within
                // 0.001, since b + root·c is their dot product. Otherwise control falls through to
                // the general case.
                if (Mathf.Abs(b + zz * c) < 0.001f)
                {

                    return new Vector3(m, n, zz);
                }
                else if (Mathf.Abs(b + yy * c) < 0.001f)
                {

                    return new Vector3(m, n, yy);
                }

            }


        }

        // General case: candidates have the form (1, x, z), where z is a root of this second
        // quadratic and x is chosen afterwards.
        j = Mathf.Pow(e, 2) * Mathf.Pow(b, 2) + b * e * i * c + b * f * c * h + i * Mathf.Pow(c, 2) * f + d * g * Mathf.Pow(b, 2) + d * g * Mathf.Pow(c, 2);
        k = a * b * e * i + a * b * f * h + a * f * i * c * 2 - f * g * Mathf.Pow(b, 2) - d * i * Mathf.Pow(b, 2) + a * d * g * c * 2 + b * d * h * c + b * e * g * c;
        l = Mathf.Pow(a, 2) * i * f + Mathf.Pow(b, 2) * f * i + Mathf.Pow(a, 2) * d * g + a * b * d * h + a * b * e * g + Mathf.Pow(b, 2) * e * h;

        float fi2 = Mathf.Pow(k, 2) - 4 * j * l;
        if (fi2 < -0.001)
        {
            Debug.Log("fi太小");
            return Vector3.zero;
        }
        if ((fi2 < 0) && (fi2 > -0.001))
        {
            fi2 = 0;
        }
        // The root with +sqrt is the one that feeds the returned vector.
        zz = (Mathf.Sqrt(fi2) - k) / (2 * j);
        // x makes (1, x, z) perpendicular to the first normal: a + b·x + c·z = 0. Example: a =
        // 0.6, b = 0.8, c = 0, z = 0 gives x = -0.75, and 0.6 + 0.8·(-0.75) = 0.
        float xx = (a + c * zz) / (-1 * b);
        // When b is 0 and the numerator is nonzero, the division gives infinity, and straight up
        // is returned instead.
        if (float.IsInfinity(xx))
        {
            return new Vector3(0, 1, 0);
        }
        Vector3 result = new Vector3(1, xx, zz);
        yy = (Mathf.Sqrt(fi2) + k) / (-2 * j);
        float xx2 = (a + c * yy) / (-1 * b);
        Vector3 result2 = new Vector3(1, xx2, yy);
        return result;


    }



    /// <summary>
    /// Unprojects the four screen points at the given depth and returns four world points. They are
    /// the center, the center plus two units along the ground normal, and the center plus two units
    /// along each direction where the ground meets a horizontal plane.
    /// </summary>
    Vector3[] GetPointers(Vector2 vScreen_center, Vector2 vScreen_Vertical, Vector2 vScreen_HorizontalOne, Vector2 vScreen_HorizontalTwo, float depth)
    {
        Vector3 vLocal_center = Camera.main.ScreenToWorldPoint(new Vector3(vScreen_center.x, vScreen_center.y, depth));
        Vector3 vLocal_Vertical = Camera.main.ScreenToWorldPoint(new Vector3(vScreen_Vertical.x, vScreen_Vertical.y, depth));
        Vector3 vLocal_HorizontalOne = Camera.main.ScreenToWorldPoint(new Vector3(vScreen_HorizontalOne.x, vScreen_HorizontalOne.y, depth));
        Vector3 vLocal_HorizontalTwo = Camera.main.ScreenToWorldPoint(new Vector3(vScreen_HorizontalTwo.x, vScreen_HorizontalTwo.y, depth));

        // Each cross product is the normal of the plane through the world origin and the two
        // points.
        Vector3 plane1_normal = Vector3.Cross(vLocal_center, vLocal_Vertical).normalized;
        Vector3 plane2_normal = Vector3.Cross(vLocal_center, vLocal_HorizontalOne).normalized;
        Vector3 plane3_normal = Vector3.Cross(vLocal_center, vLocal_HorizontalTwo).normalized;
        Vector3 groundNormal = FindGroundNormal(plane1_normal, plane2_normal, plane3_normal);
        // Flipping keeps the normal's y at zero or above, so p1 lies above the center. A zero
        // vector from FindGroundNormal stays zero, and its cross products normalize to zero, so
        // all offsets collapse onto p0.
        if (groundNormal.y < 0)
        {
            groundNormal = -1 * groundNormal;
        }
        List<Vector3> posList = new List<Vector3>();

        Vector3 p0 = Camera.main.ScreenToWorldPoint(new Vector3(vScreen_center.x, vScreen_center.y, depth));

        Vector3 p1 = p0 + groundNormal.normalized*2;
        // Crossing the ground normal with a horizontal plane's normal gives the direction lying in
        // both that plane and the ground.
        Vector3 pf1 = Vector3.Cross(groundNormal, plane2_normal).normalized;
        Vector3 p2 = p0+pf1*2;
        Vector3 pf2 = Vector3.Cross(groundNormal, plane3_normal).normalized;
        Vector3 p3 = p0 + pf2 * 2;
        posList.Add(p0);
        posList.Add(p1);
        posList.Add(p2);
        posList.Add(p3);
        return posList.ToArray();
    }




}
