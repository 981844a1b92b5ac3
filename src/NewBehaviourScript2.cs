/*
 * Holds camera, screen and mesh setup helpers; Start is empty, so each runs only when invoked.
 * ConfigCamera copies the pose and projection stored in SceneDataController onto the main camera
 * and moves the root canvas plane inside the far clip. ConfigScreen letterboxes the main and UI
 * cameras to a sprite's aspect ratio. CreatMesh builds a triangle-fan mesh on a given object and
 * adds a collider and a matte shadow material.
 */
using ARWorldMap.Controller;
using ARWorldMap.Data;
using ARWorldMap.Product;
using ARWorldMap.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public class NewBehaviourScript2 : MonoBehaviour
{
    public Image image;
    public MenuButtonsController menuButtons;
    public Camera UICamera;
    public Transform trans_Lithting;
    public bool loadingOver = false;
   
    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// 配置相机
    /// </summary>
    void ConfigCamera()
    {
        CameraData cameraData = SceneDataController.Instance.cameraData;
        Camera.main.transform.rotation = cameraData.rotation;
        Camera.main.transform.position = cameraData.position;
        Camera.main.fieldOfView = cameraData.fov;
        Camera.main.nearClipPlane = cameraData.near;
        Camera.main.farClipPlane = cameraData.far;
        // The canvas plane sits at 90% of the far clip distance, e.g. far 100 gives 90, which
        // keeps it in front of the far plane.
        image.transform.root.GetComponent<Canvas>().planeDistance = cameraData.far*0.9f;
    }

    /// <summary>
    /// 配置适屏
    /// </summary>
    public void ConfigScreen(Sprite s)
    {
        float viewportRatio = (float)s.texture.width / s.texture.height;
        float deviceRatio = (float)Screen.width / Screen.height;
        // A sprite wider than the screen keeps full width, and its height is shrunk and centered.
        // Example: sprite ratio 2.0 and screen ratio 1.5 give height 0.75 and y offset 0.125. The
        // other branch does the same for width.
        if (viewportRatio >= deviceRatio)
        {
            Camera.main.rect = new Rect(0, (1 - deviceRatio / viewportRatio) / 2, 1, deviceRatio / viewportRatio);
            UICamera.rect = new Rect(0, (1 - deviceRatio / viewportRatio) / 2, 1, deviceRatio / viewportRatio);
        }
        if (viewportRatio < deviceRatio)
        {

            Camera.main.rect = new Rect((1 - viewportRatio / deviceRatio) / 2, 0, viewportRatio / deviceRatio, 1);
            UICamera.rect = new Rect((1 - viewportRatio / deviceRatio) / 2, 0, viewportRatio / deviceRatio, 1);

        }

    }

    public void CreatMesh(GameObject m_gameObject, Vector3[] newVertices)
    {


        m_gameObject.AddComponent<MeshCollider>();
        m_gameObject.AddComponent<MeshFilter>();
        int[] newTriangles;
        List<int> triList = new List<int>();
        // Fan triangulation around vertex 0: n vertices give n - 2 triangles (0, i+2, i+1), and
        // fewer than three vertices give none. The order sets the winding, which decides the front
        // face.
        for (int i = 0; i < newVertices.Length - 2; i++)
        {
            triList.Add(0);
            triList.Add(i + 2);
            triList.Add(i + 1);
        }
        newTriangles = triList.ToArray();
        Mesh mesh = new Mesh();
        m_gameObject.GetComponent<MeshFilter>().mesh = mesh;
        mesh.vertices = newVertices;
        mesh.triangles = newTriangles;
        // The collider receives the mesh only after its vertices and triangles are set.
        m_gameObject.GetComponent<MeshCollider>().sharedMesh = mesh;
        Material material = Resources.Load<Material>("Materials/FX_Matte Shadow");
        MeshRenderer meshRenderer = m_gameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = material;
    }

}
