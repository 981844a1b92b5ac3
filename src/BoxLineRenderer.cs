/*
 * Draws one face of a box as a four-point LineRenderer outline from MeshController's corners: v1
 * to v4 form the Down face, vv1 to vv4 the Up face, and side faces mix the two sets. The outline
 * is built in Start and rebuilt on every frame in which the screen is touched.
 */
using UnityEngine;
/// <summary>
/// 画出 面
/// </summary>
public class BoxLineRenderer : MonoBehaviour {
    public WallSpace wallSpace;
	// Use this for initialization
	void Start () {
        CreateLine();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            CreateLine();
        }
    }

    public void CreateLine()
    {
        // Each side face joins two neighbouring bottom corners with the matching top corners in
        // reverse order; Right, for example, is v1, v2, vv2, vv1, so the points run around the
        // face's edge instead of across it. None keeps the renderer's previous points.
        switch (wallSpace)
        {
            case WallSpace.None:
                {
                    break;
                }
            case WallSpace.Down:
                {
                    Vector3[] pArray = new Vector3[4] { MeshController.Instance.v1, MeshController.Instance.v2, MeshController.Instance.v3, MeshController.Instance.v4 };
                    GetComponent<LineRenderer>().SetPositions(pArray);
                    break;
                }
            case WallSpace.Right:
                {
                    Vector3[] pArray = new Vector3[4] { MeshController.Instance.v1, MeshController.Instance.v2, MeshController.Instance.vv2, MeshController.Instance.vv1 };
                    GetComponent<LineRenderer>().SetPositions(pArray);
                    break;
                }
            case WallSpace.Forword:
                {
                    Vector3[] pArray = new Vector3[4] { MeshController.Instance.v2, MeshController.Instance.v3, MeshController.Instance.vv3, MeshController.Instance.vv2 };
                    GetComponent<LineRenderer>().SetPositions(pArray);
                    break;
                }
            case WallSpace.Left:
                {
                    Vector3[] pArray = new Vector3[4] { MeshController.Instance.v3, MeshController.Instance.v4, MeshController.Instance.vv4, MeshController.Instance.vv3 };
                    GetComponent<LineRenderer>().SetPositions(pArray);
                    break;
                }
            case WallSpace.Up:
                {
                    Vector3[] pArray = new Vector3[4] { MeshController.Instance.vv1, MeshController.Instance.vv2, MeshController.Instance.vv3, MeshController.Instance.vv4 };
                    GetComponent<LineRenderer>().SetPositions(pArray);
                    break;
                }
            default:
                break;
        }

    }
    /// <summary>
    /// Reading renderer.material gives this renderer its own material instance, so only this
    /// outline changes colour.
    /// </summary>
    public void ChangeLineColor(Color setColor)
    {
        GetComponent<LineRenderer>().material.SetColor("_EmissionColor", setColor);
    }
}
