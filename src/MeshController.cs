/*
 * Builds and edits a box from five quad meshes. g1 is the floor from corners v1..v4, g2, g3 and g4
 * are three walls, and g5 is the top from corners vv1..vv4, which sit high above the floor
 * corners. On a touch that starts on the box, LateUpdate picks a face by raycast, highlights it
 * and hides the UI panels. Each later frame, MoveWalls rebuilds all five meshes and slides that
 * face by the touch delta, undoing any step that leaves the camera outside the box's extent.
 * Releasing restores panels and highlights, and the public b flag gates this whole input path.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class MeshController : MonoBehaviour
{

    public Material colorMat;
    /// <summary>
    /// 速度
    /// </summary>
    public float speed = 1.0f;

    /// <summary>
    /// 高度
    /// </summary>
    public float high = 2.0f;

    /// <summary>
    /// Face picked by the last touch that began on the box; LateUpdate passes it to MoveWalls every
    /// frame and resets it to None on touch end.
    /// </summary>
    private WallSpace wallSpace;

    /// <summary>
    /// 底      g1
    /// </summary>
    public GameObject g1;
    /// <summary>
    /// xy面  g2
    /// </summary>
    public GameObject g2;

    public GameObject g3;
    public GameObject g4;
    public GameObject g5;

    public Color settingcolor;

    public Color normlecolor;

    /// <summary>
    /// Floor corners in g1's local space, ordered around the quad. Right moves the v1–v2 edge, Left
    /// the v3–v4 edge, and Forword the v2–v3 edge.
    /// </summary>
    public Vector3 v1 = new Vector3(0, 0, 0);
    public Vector3 v2 = new Vector3(0, 1, 0);
    public Vector3 v3 = new Vector3(1, 1, 0);
    public Vector3 v4 = new Vector3(1, 0, 0);

    /// <summary>
    /// Top corners, each its floor corner plus the height in y; MoveWalls keeps the y of all four
    /// equal.
    /// </summary>
    public Vector3 vv1;
    public Vector3 vv2;
    public Vector3 vv3;
    public Vector3 vv4;

    /// <summary>
    /// Runs once, from the Instance getter, on the first lookup.
    /// </summary>
    void Init()
    {

    }


    static MeshController instance;
    /// <summary>
    /// Returns the cached component, else the first MeshController in the scene, else a fresh one
    /// on a new GameObject; Init runs only when the cache was empty.
    /// </summary>
    public static MeshController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(MeshController)) as MeshController;
                if (instance == null)
                {
                    string s = "Singleton of " + typeof(MeshController);
                    instance = new GameObject(s).AddComponent<MeshController>();
                }
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only colliders on these layers can be hit by the face-picking raycast.
    /// </summary>
    [Tooltip("盒子层")]
    public LayerMask layer;

    private GameObject touchedFace;
    /// <summary>
    /// Invoked directly each frame a face moves: 1 for Up or Down, 2 for Left or Right, and 3 for
    /// Forword. A listener must therefore be attached before any face is dragged.
    /// </summary>
    public Action<int> Changed_HeightOrWidthight;

    /// <summary>
    /// While true, LateUpdate picks faces and calls MoveWalls. ImageDrag clears it during a handle
    /// drag, and StepTwoEventsController.Over sets it again.
    /// </summary>
    public bool b = true;

    void Awake()
    {

        // Example: v3 = (1, 1, 0) with high 2 gives vv3 = (1, 3, 0). g1..g5 must already carry a
        // MeshFilter and a MeshCollider, since CreatMesh reads both.
        vv1 = v1 + new Vector3(0, high, 0);
        vv2 = v2 + new Vector3(0, high, 0);
        vv3 = v3 + new Vector3(0, high, 0);
        vv4 = v4 + new Vector3(0, high, 0);
        //底
        CreatMesh(g1, new List<Vector3>()
        {
            v1,v2,v3,v4
        }.ToArray());
        //XY面
        CreatMesh(g2, new List<Vector3>() {
            v1,vv1,vv2,v2
        }.ToArray());
        //第二个XY面
        CreatMesh(g3, new List<Vector3>() {
            v2,vv2,vv3,v3
        }.ToArray());
        //第二个面
        CreatMesh(g4, new List<Vector3>() {
            v4,v3,vv3,vv4
        }.ToArray());
        //第一个面
        CreatMesh(g5, new List<Vector3>() {
            vv2,vv1,vv4,vv3
        }.ToArray());
    }

    /// <summary>
    /// Replaces all eight corners from four floor points and a height, then rebuilds every face at
    /// once; ToggleSetSpaceType calls it when a preset is chosen.
    /// </summary>
    public void CreateNewTypeBox(Vector3 _v1, Vector3 _v2, Vector3 _v3, Vector3 _v4, float _high)
    {
        v1 = _v1;
        v2 = _v2;
        v3 = _v3;
        v4 = _v4;
        Vector3 vh = new Vector3(0, _high, 0);
        vv1 = _v1 + vh;
        vv2 = _v2 + vh;
        vv3 = _v3 + vh;
        vv4 = _v4 + vh;
        //底
        CreatMesh(g1, new List<Vector3>()
        {
            v1,v2,v3,v4
        }.ToArray());
        //XY面
        CreatMesh(g2, new List<Vector3>() {
            v1,vv1,vv2,v2
        }.ToArray());
        //第二个XY面
        CreatMesh(g3, new List<Vector3>() {
            v2,vv2,vv3,v3
        }.ToArray());
        //第二个面
        CreatMesh(g4, new List<Vector3>() {
            v4,v3,vv3,vv4
        }.ToArray());
        CreatMesh(g5, new List<Vector3>() {
            vv2,vv1,vv4,vv3
        }.ToArray());
        // Recomputes high from the stored corners, which here equals _high.
        high = vv1.y - v1.y;
    }

    void Start()
    {
        // Example: high 2 gives SceneDataController a scale of 2 / 2.8 ≈ 0.714.
        SceneDataController.Instance.scale = high / 2.8f;

    }


    /// <summary>
    /// The meshes are rebuilt from the corners as they stand before this call's move, so each step
    /// appears on the next call. Any value other than None rebuilds; the named face then shifts.
    /// </summary>
    public void MoveWalls(WallSpace wallSpace)
    {

        if (wallSpace != WallSpace.None)
        {
            CreatMesh(g1, new List<Vector3>()
        {
            v1,v2,v3,v4
        }.ToArray());
            //XY面
            CreatMesh(g2, new List<Vector3>() {
            v1,vv1,vv2,v2
        }.ToArray());
            //第二个XY面
            CreatMesh(g3, new List<Vector3>() {
            v2,vv2,vv3,v3
        }.ToArray());
            //第二个面
            CreatMesh(g4, new List<Vector3>() {
            v4,v3,vv3,vv4
        }.ToArray());
            //第一个面
            CreatMesh(g5, new List<Vector3>() {
            vv2,vv1,vv4,vv3
        }.ToArray());
        }

        // high follows the top-to-floor gap on every call, even for None, so dragging Up or Down
        // changes it.
        high = vv1.y - v1.y;

        float x = 0;
        float y = 0;

        // Only the first touch in the Moved phase gives a delta; with no touch, or in any other
        // phase, x and y stay 0 and the face holds still. Example: a 40-pixel delta at deltaTime
        // 0.02 gives 40 * 0.02 * 0.5 = 0.4, times speed.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                x = Input.GetTouch(0).deltaPosition.x * Time.deltaTime * 0.5f;
                y = Input.GetTouch(0).deltaPosition.y * Time.deltaTime * 0.5f;
            }
        }

        switch (wallSpace)
        {
            case WallSpace.None:

                break;
            case WallSpace.Up:
                vv1.y += y * speed;
                vv2.y = vv3.y = vv4.y = vv1.y;
                // Each step is applied, then reverted in full if the camera would fall outside the
                // box; the listener is invoked either way.
                if (CheckCamareOutOfRange())
                {
                    vv1.y -= y * speed;
                    vv2.y = vv3.y = vv4.y = vv1.y;
                }
                Changed_HeightOrWidthight(1);
                break;
            case WallSpace.Down:
                v1.y += y * speed;
                v2.y = v3.y = v4.y = v1.y;
                if (CheckCamareOutOfRange())
                {
                    v1.y -= y * speed;
                    v2.y = v3.y = v4.y = v1.y;
                }
                Changed_HeightOrWidthight(1);
                break;
            case WallSpace.Right:
                // Narrowing stops once the v1–v4 distance is under 0.5: Right refuses negative x
                // and Left refuses positive x. The early return also skips the listener.
                if ((v4 - v1).magnitude < 0.5f && x < 0)
                {
                    return;
                }
                v1.x += x * speed;
                v2.x = vv2.x = vv1.x = v1.x;
                if (CheckCamareOutOfRange())
                {
                    v1.x -= x * speed;
                    v2.x = vv2.x = vv1.x = v1.x;
                }
                Changed_HeightOrWidthight(2);
                break;
            case WallSpace.Forword:
                // Forword moves along z with vertical touch motion y, not x.
                v2.z += y * speed;
                vv2.z = vv3.z = v3.z = v2.z;
                if (CheckCamareOutOfRange())
                {
                    v2.z -= y * speed;
                    vv2.z = vv3.z = v3.z = v2.z;
                }
                Changed_HeightOrWidthight(3);
                break;
            case WallSpace.Left:
                if ((v4 - v1).magnitude < 0.5f && x > 0)
                {
                    return;
                }
                v3.x += x * speed;
                vv3.x = vv4.x = v4.x = v3.x;
                if (CheckCamareOutOfRange())
                {
                    v3.x -= x * speed;
                    vv3.x = vv4.x = v4.x = v3.x;
                }
                Changed_HeightOrWidthight(2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes a new mesh for a quad given as four corners in order. UVs are half the edge lengths,
    /// so the texture repeats once per 2 units. The UV code reads indices 0 to 3, so at least four
    /// vertices are needed.
    /// </summary>
    public void CreatMesh(GameObject m_gameObject, Vector3[] newVertices)
    {
        //uv值
        Vector2[] newUV = new Vector2[]
        {
            new Vector2(0,0),
            new Vector2((newVertices[1]-newVertices[0]).magnitude * 0.5f,0),
            new Vector2((newVertices[1]-newVertices[0]).magnitude * 0.5f,(newVertices[2]-newVertices[1]).magnitude * 0.5f),
            new Vector2(0,(newVertices[3]-newVertices[0]).magnitude * 0.5f)
        };
        //点关系
        int[] newTriangles;
        List<int> newInt = new List<int>();
        // Fans triangles from vertex 0: four vertices give (0, 2, 1) and (0, 3, 2). This winding
        // decides which side of the face is the front.
        for (int i = 0; i < newVertices.Length - 2; i++)
        {
            newInt.Add(0);
            newInt.Add(i + 2);
            newInt.Add(i + 1);
        }
        newTriangles = newInt.ToArray();
        //创建Mesh
        Mesh mesh = new Mesh();
        // A new Mesh is allocated on every call, which is every frame while a wall moves, and the
        // previous one is destroyed.
        Destroy(m_gameObject.GetComponent<MeshFilter>().mesh);
        m_gameObject.GetComponent<MeshFilter>().mesh = mesh;
        // 赋值
        mesh.vertices = newVertices;
        mesh.uv = newUV;
        mesh.triangles = newTriangles;

        // Sharing the new mesh with the collider keeps the raycast in LateUpdate hitting the
        // face's current shape.
        m_gameObject.GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    /// <summary>
    /// Same TRS math as ImageDrag.CalculateWorldPosition: a point with w = 1 times position,
    /// rotation and localScale.
    /// </summary>
    public Vector3 LocalPostionToWorldPosition(Transform trans, Vector3 localPosition)
    {
        Matrix4x4 matrix = new Matrix4x4();
        matrix.SetTRS(trans.position, trans.rotation, trans.localScale);
        Vector4 point = new Vector4(localPosition.x, localPosition.y, localPosition.z, 1);
        Vector4 realWorldPosition = matrix * point;
        return new Vector3(realWorldPosition.x, realWorldPosition.y, realWorldPosition.z);
    }

    void LateUpdate()
    {
        if (Input.touchCount > 0)
        {
            // Fast swipes skip the whole frame, including the face pick and the wall move, but
            // not the release. The limit is a quarter screen width per second.
            if (Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).deltaPosition.magnitude > Screen.width * Time.deltaTime / 4.0f)
            {
                return;
            }
        }
        // ZheDang.Instance.CheckGuiRaycastObjects() must return false for the pick to run; it is
        // checked again before the release block.
        if (!ZheDang.Instance.CheckGuiRaycastObjects())
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (b)
                    {
                        // The ray starts from Input.mousePosition, reaches 100 units and is masked
                        // by layer.
                        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                        RaycastHit hit;

                        if (Physics.Raycast(_ray, out hit, 100, layer))
                        {
                            #region 第一次点击判断当前面类型
                            // When UIRoot carries a CanvasOverlayEventsController, every child of
                            // panal_Controller is hidden. Only its child named Panel is then
                            // shown, with raycasts off on its images, and panal_StepOne is hidden.
                            // Every child of Panel needs an Image.
                            CanvasOverlayEventsController controller = UIRoot.Instance.GetComponent<CanvasOverlayEventsController>();
                            if (controller)
                            {
                                for (int i = 0; i < controller.panal_Controller.transform.childCount; i++)
                                {
                                    controller.panal_Controller.transform.GetChild(i).gameObject.SetActive(false);
                                }
                                controller.panal_Controller.transform.Find("Panel").gameObject.SetActive(true);

                                for (int i = 0; i < controller.panal_Controller.transform.Find("Panel").childCount; i++)
                                {
                                    controller.panal_Controller.transform.Find("Panel").GetChild(i).GetComponent<Image>().raycastTarget = false;
                                }

                                controller.panal_StepOne.SetActive(false);
                            }
                            touchedFace = hit.transform.gameObject;
                            // Faces are told apart by GameObject name, so g1..g5 need distinct
                            // names. The highlight sets alpha 0.3 on the second material, so each
                            // face's renderer needs at least two materials.
                            if (touchedFace.name == g1.name)
                            {
                                wallSpace = WallSpace.Down;
                                g1.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0.3f);
                            }
                            else if (touchedFace.name == g2.name)
                            {
                                wallSpace = WallSpace.Right;
                                g2.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0.3f);
                            }
                            else if (touchedFace.name == g3.name)
                            {
                                wallSpace = WallSpace.Forword;
                                g3.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0.3f);
                            }
                            else if (touchedFace.name == g4.name)
                            {
                                wallSpace = WallSpace.Left;
                                g4.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0.3f);
                            }
                            else if (touchedFace.name == g5.name)
                            {
                                wallSpace = WallSpace.Up;
                                g5.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0.3f);
                            }
                            #endregion
                        }
                    }
                }
            }
        }
        if (!ZheDang.Instance.CheckGuiRaycastObjects())
        {
            if (b)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // Releasing the touch ends face selection, after a last rebuild that shows
                        // the final move, and restores the panels, their raycasts and transparent
                        // highlights.
                        MoveWalls(wallSpace);
                        wallSpace = WallSpace.None;
                        #region 第一次点击取消时，取消颜色渐变,将ui显示出来
                        CanvasOverlayEventsController controller = UIRoot.Instance.GetComponent<CanvasOverlayEventsController>();
                        if (controller)
                        {
                            for (int i = 0; i < controller.panal_Controller.transform.childCount; i++)
                            {
                                // Each child with a UIFollow recomputes its position for its side
                                // before it is shown again.
                                UIFollow uif = controller.panal_Controller.transform.GetChild(i).GetComponent<UIFollow>();
                                if (uif)
                                {
                                    uif.CalculateWithSide(uif.side);
                                }
                                controller.panal_Controller.transform.GetChild(i).gameObject.SetActive(true);
                            }
                            for (int i = 0; i < controller.panal_Controller.transform.Find("Panel").childCount; i++)
                            {
                                controller.panal_Controller.transform.Find("Panel").GetChild(i).GetComponent<Image>().raycastTarget = true;
                            }

                            controller.panal_StepOne.SetActive(true);
                            Debug.Log("chufachufachufachufachufachufa");
                        }
                        // Alpha 0 clears the highlight on all five faces, not only the picked one.
                        g1.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0f);
                        g2.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0f);
                        g3.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0f);
                        g4.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0f);
                        g5.GetComponent<MeshRenderer>().materials[1].color = new Color(0.6f, 1.00f, 1.00f, 0f);
                        #endregion
                    }
                }
                // Runs every frame while b is set, including the release frame after wallSpace
                // became None; with None it only refreshes high.
                MoveWalls(wallSpace);
            }
        }
    }

    /// <summary>
    /// 确定相机视角与两墙壁方向的关系
    /// </summary>
    /// <returns></returns>
    public bool CheckCamareOutOfRange()
    {
        //若两个向量的夹角为一般，也就是在边界上时，向量的积为0

        Vector3 vt1 = g1.transform.root.TransformPoint(v1);
        // vt1..vt3 are three floor corners mapped through g1's root transform, and vt5 is vt1
        // lifted by the current height. Together they give two floor edges and one vertical edge.
        Vector3 vt2 = g1.transform.root.TransformPoint(v2);
        Vector3 vt3 = g1.transform.root.TransformPoint(v3);
        Vector3 vt5 = vt1 + new Vector3(0, (vv1 - v1).y, 0);

        // True when the camera lies past either end of any of the three edges, which MoveWalls
        // treats as a step to undo.
        return (CalculateObtuseAngle(vt2, vt3) || CalculateObtuseAngle(vt2, vt1) || CalculateObtuseAngle(vt1, vt5));
    }

    //计算钝角，若有向量移出边界，则r
    bool CalculateObtuseAngle(Vector3 edgeStart, Vector3 edgeEnd)
    {
        // Example: an edge from (0,0,0) to (4,0,0) with the camera at (5,0,1) gives endToStart
        // (-4,0,0) and endToCamera (1,0,1). Their dot is -4, so the method returns true.
        Vector3 endToStart = edgeStart - edgeEnd;
        Vector3 endToCamera = Camera.main.transform.position - edgeEnd;

        Vector3 startToEnd = edgeEnd - edgeStart;
        Vector3 startToCamera = Camera.main.transform.position - edgeStart;

        // A negative dot means the camera projects past edgeEnd (or past edgeStart) along the edge, so it
        // falls outside the box's extent on that axis.
        if (Vector3.Dot(endToStart, endToCamera) < 0 || Vector3.Dot(startToEnd, startToCamera) < 0)
        {
            return true;
        }

        return false;
    }


}
