/*
 * Sets up a room scene from a background photo and a camera pose. A render texture is sized to the
 * photo's aspect, and the main camera draws into it for both the main view and the minimap. The
 * camera is placed, and floor, wall and ceiling meshes are built from SceneDataController's corner
 * points and height. TurnUp and TurnDown step to a neighbouring camera index, switch the
 * background path, reload the photos and glide the camera to its new pose while a label shows the
 * view for a second. State passes through the DataManager and SceneDataController singletons.
 */
using com.service.response;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using KlakSpout;
using BestHTTP;
using Core;

public class InitScene : MonoBehaviour {
    //墙，地板，天花板
    //初始化后，底图，相机信息确定后再执行
    public RectTransform viewWarning;

    public Image image;
    public LittleWindowsController littleWindowsController;

    /// <summary>
    /// Photos of the neighbouring views, reset to null at the start of each
    /// LoadingBackgroundAndMore and filled in only when their loads arrive, so code reading them
    /// must allow for null.
    /// </summary>
    public Sprite next_background;
    public Sprite last_background;

    public MenuButtonsController menuButtons;

    public Camera UICamera;
    //mini地图部分
    public Transform trans_Lithting;

    public bool loadingOver = false;

    /// <summary>
    /// Camera.main renders into this, and rawImage and Image_Minimap both show it; each
    /// ConfigScreen call replaces it with a new texture.
    /// </summary>
    private RenderTexture renderTexture;
    public RawImage rawImage;
    public RawImage Image_Minimap;
    public RectTransform Image_Minimap_Parent;

    /// <summary>
    /// Divides the render texture size for the minimap using integer division, so it must not be
    /// zero; with 5, a 2048-wide texture gives a 409-wide minimap.
    /// </summary>
    public int minimap_shrink_size = 5;

    /// <summary>
    /// Kept so a new camera step can stop the previous label timer before it hides the label early.
    /// </summary>
    private IEnumerator ienu_viewWarning;


    /// <summary>
    /// Handles to the running camera glide, kept so a step in either direction can stop both before
    /// starting its own; two glides at once would pull the camera toward different poses.
    /// </summary>
    IEnumerator i_TurnUp;
    IEnumerator i_TurnDown;

    private void Awake()
    {
        if (DataManager.Instance.val != null)
        {
            CameraSettingData.Instace.InitData(DataManager.Instance.val);
        }

        // Invoke finds the method by its name string, so the string must stay equal to the method
        // name; the first local save runs two seconds after Awake.
        this.Invoke("Deleysava", 2f);
        // The two add-product buttons become interactable only from this callback, once the
        // category choices are ready.
        ProductCategoryManager.Instance.InitChoiceItem(() =>
        {
            this.menuButtons.button_Four_AddProduct.interactable = true;
            this.menuButtons.button_Three_AddProduct.interactable = true;
        });
    }
    void Deleysava()
    {
        AutoSaveController.Instance.SaveLocalDataFirst();
    }
    void OnEnable()
    {
    }
    void LoadingAllProducts()
    {
        ModelPool.Instance.AddDaata(new List<ProductItemData>(CameraSettingData.Instace.LoginProductData));
    }
    void OnDisable()
    {
        DataManager.Instance.OnCameraSettingDataFinish -= LoadingAllProducts;
    }
    void Start()
    {
        // Paired with the removal in OnDisable; the empty OnEnable does not subscribe again.
        DataManager.Instance.OnCameraSettingDataFinish += LoadingAllProducts;
        if (DataManager.Instance.camera_Count > 1)
        {
            littleWindowsController.gameObject.SetActive(true);
            littleWindowsController.CanChangeViewWarning();
        }

        // ConfigScreen sizes everything from this sprite's texture. A later load from
        // backgroundPath only swaps the sprite and does not resize the render texture.
        image.sprite = SceneDataController.Instance.background;

        ConfigScreen(image.sprite);
        if (!string.IsNullOrEmpty(DataManager.Instance.backgroundPath))
        {
            LoadingBackgroundAndMore();
        }

        // Builds the room from the stored floor corners and wall height before the camera is
        // placed.
        CreatBox(SceneDataController.Instance.pointers, SceneDataController.Instance.high);

        ConfigCamera();

        menuButtons.InitMenuPanal(SceneDataController.Instance.canAdjustBackground);

        // Runs after ConfigCamera, so the light copies the camera's final yaw while keeping its
        // own x tilt and zeroing z.
        trans_Lithting.localEulerAngles = new Vector3(trans_Lithting.localEulerAngles.x, Camera.main.transform.localEulerAngles.y, 0);

        if (DataManager.Instance.OnDesignVisit != null)
        {
            DataManager.Instance.OnDesignVisit();//每次访问定制方案
        }
    }

    public void TurnUp()
    {
        // The stored index counts from 1; with camera_Count 3, 1 becomes 2, 2 becomes 3, and 3
        // becomes 0 and then 1, so stepping past the last view wraps to the first.
        var i = int.Parse(DataManager.Instance.dic_Wall_Floor_Curtain["camera"]);
        i %= DataManager.Instance.camera_Count;
        i++;

        string url = DataManager.Instance.ChangeBackgroundPath("camera", i.ToString(), true);

        DataManager.Instance.backgroundPath = url;

        LoadingBackgroundAndMore();//点击相应按钮，相应改变底图

        // ConfigCameraLerp reads SceneDataController's cameraData once, when it starts, so it is
        // started only after ConfigCameraData has run for the new index.
        DataManager.Instance.ConfigCameraData(i.ToString());//取值-设置camra相机型号

        if (i_TurnUp != null)
        {
            StopCoroutine(i_TurnUp);
        }
        if (i_TurnDown != null)
        {
            StopCoroutine(i_TurnDown);
        }
        i_TurnUp = ConfigCameraLerp();
        StartCoroutine(i_TurnUp);//相应改变camera相机型号


        // Restarting the timer gives a quick second click a full second of display.
        if (ienu_viewWarning != null)
        {
            StopCoroutine(ienu_viewWarning);
        }
        ienu_viewWarning = ViewWarning();
        StartCoroutine(ienu_viewWarning);
    }

    public void TurnDown()
    {
        var i = int.Parse(DataManager.Instance.dic_Wall_Floor_Curtain["camera"]);
        // With camera_Count 3, 1 becomes 0 and then 3, so stepping back from the first view wraps
        // to the last.
        i--;
        if (i == 0)
        {
            i += DataManager.Instance.camera_Count;
        }
        string url = DataManager.Instance.ChangeBackgroundPath("camera", i.ToString(), true);

        DataManager.Instance.backgroundPath = url;

        LoadingBackgroundAndMore();//点击相应按钮，相应改变底图

        DataManager.Instance.ConfigCameraData(i.ToString());//取值-设置camra相机型号

        if (i_TurnDown != null)
        {
            StopCoroutine(i_TurnDown);
        }
        if (i_TurnUp != null)
        {
            StopCoroutine(i_TurnUp);
        }
        i_TurnDown = ConfigCameraLerp();
        StartCoroutine(i_TurnDown);//相应改变camera相机型号

        if (ienu_viewWarning != null)
        {
            StopCoroutine(ienu_viewWarning);
        }
        ienu_viewWarning = ViewWarning();
        StartCoroutine(ienu_viewWarning);
    }
    IEnumerator ViewWarning()
    {
        viewWarning.gameObject.SetActive(true);
        // The text is set as the coroutine starts, from the "camera" entry as it stands at that
        // moment.
        viewWarning.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("visualangle") + DataManager.Instance.dic_Wall_Floor_Curtain["camera"];
        yield return new WaitForSeconds(1f);
        viewWarning.gameObject.SetActive(false);
    }

    /// <summary>
    /// The last and next photos are cleared first so a stale neighbour from the previous view is
    /// never shown; they load only after the main photo arrives, and only when there is more than
    /// one camera. A load that comes in after the view changed again is dropped.
    /// </summary>
    public void LoadingBackgroundAndMore()
    {
        next_background = null;
        last_background = null;
        // Captured so each callback can compare it with the current backgroundPath and drop
        // results from an earlier view.
        string path = DataManager.Instance.backgroundPath;
        StartCoroutine(DataManager.Instance.LoadTextureWithPathAndSize(path, 2048, (sprite) =>
        {
            if (path != DataManager.Instance.backgroundPath) return;
            SceneDataController.Instance.background = sprite;
            if (DataManager.Instance.camera_Count > 1)
            {
                StartCoroutine(DataManager.Instance.LoadTextureWithPathAndSize(DataManager.Instance.GetTheLastbackgroundPath(), 2048, (lastSprite) =>
                {
                    if (path != DataManager.Instance.backgroundPath) return;
                    StartCoroutine(DataManager.Instance.LoadTextureWithPathAndSize(DataManager.Instance.GetTheNextbackgroundPath(), 2048, (nextSprite) =>
                    {
                        if (path != DataManager.Instance.backgroundPath) return;
                        next_background = nextSprite;
                    }));
                    // The next photo is requested only once the last photo has arrived, so the two
                    // loads run one after the other.
                    last_background = lastSprite;
                }));
            }

            image.sprite = sprite;
        }));
    }
    void ConfigCamera()//第一次设置的值，直接赋值
    {
        CameraData data = SceneDataController.Instance.cameraData;


        Camera.main.transform.rotation = data.rotation;
        Camera.main.transform.position = data.position;
        Camera.main.fieldOfView = data.fov;
        Camera.main.nearClipPlane = data.near;
        Camera.main.farClipPlane = data.far;

        // The canvas plane is placed at 90% of the far clip distance, so it stays inside the clip
        // range; for example, a far value of 100 gives 90.
        image.transform.root.GetComponent<Canvas>().planeDistance = data.far * .9f;


    }
    IEnumerator ConfigCameraLerp()//设置camera型号
    {
        CameraData data = SceneDataController.Instance.cameraData;
        Camera.main.fieldOfView = data.fov;
        Camera.main.nearClipPlane = data.near;
        Camera.main.farClipPlane = data.far;

        image.transform.root.GetComponent<Canvas>().planeDistance = data.far * .9f;


        // The pose is snapped when the camera is close enough; the loop then ends on the following
        // frame.
        bool over = false;
        while (true)
        {
            if (over) yield break;


            // Each frame closes 20% of the remaining distance to the target position but only 5%
            // of the rotation gap. From 10 units away, the distance falls below 0.1 after 21
            // frames, because 10 × 0.8^21 ≈ 0.092.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, data.position, 0.2f);
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, data.rotation, 0.05f);

            image.color = Color.Lerp(image.color, Color.white, 0.03f);

            // Only the position is tested, so the slower rotation and colour fades are snapped to
            // their targets here even if they are still short.
            if (Vector3.Distance(Camera.main.transform.position, data.position) < .1f)
            {
                Camera.main.transform.rotation = data.rotation;

                Camera.main.transform.position = data.position;

                image.color = Color.white;

                over = true;
            }


            yield return null;
        }
    }

    public void ConfigScreen(Sprite s)
    {

        // For a wide photo, 4000x2000 (aspect 2.0) on a 1920x1080 screen (aspect 1.78), the
        // texture is 2048x1024 and screen_Change_height is about 0.89.
        float photoAspect = (float)s.texture.width / s.texture.height;
        float screenAspect = (float)Screen.width / Screen.height;
        RectTransform parent = rawImage.rectTransform.parent as RectTransform;
        if (photoAspect >= screenAspect)
        {
            SceneDataController.Instance.screen_Change_width = 1;
            SceneDataController.Instance.screen_Change_height = screenAspect / photoAspect;
            renderTexture = new RenderTexture(2048, ((int)(2048f / photoAspect)), 16, RenderTextureFormat.ARGB32);

            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 2048);
            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height);

            rawImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 2048);
            rawImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height);

            // These are integer divisions; a 1024-high texture with a divisor of 5 gives a
            // 204-high minimap. The frame around it adds 30 units on each axis.
            Image_Minimap.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 2048 / minimap_shrink_size);
            Image_Minimap.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height / minimap_shrink_size);

            Image_Minimap_Parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Image_Minimap.rectTransform.rect.width + 30f);
            Image_Minimap_Parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Image_Minimap.rectTransform.rect.height + 30f);

        }
        // For a narrow photo, 4:3 (1.33) on 16:9 (1.78), the texture is 1536x1152 and
        // screen_Change_width is 0.75, so the height follows the screen aspect. The >= and < tests
        // mean exactly one branch runs for a real aspect.
        if (photoAspect < screenAspect)
        {
            SceneDataController.Instance.screen_Change_width = photoAspect / screenAspect;
            SceneDataController.Instance.screen_Change_height = 1;
            renderTexture = new RenderTexture(((int)(2048f * photoAspect / screenAspect)), ((int)(2048f / screenAspect)), 24, RenderTextureFormat.ARGB32);

            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, renderTexture.width);
            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height);

            rawImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, renderTexture.width);
            rawImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height);
            Image_Minimap.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, renderTexture.width / minimap_shrink_size);
            Image_Minimap.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, renderTexture.height / minimap_shrink_size);

            Image_Minimap_Parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Image_Minimap.rectTransform.rect.width + 30f);
            Image_Minimap_Parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Image_Minimap.rectTransform.rect.height + 30f);
        }
        Camera.main.targetTexture = renderTexture;
        rawImage.texture = renderTexture;
        Image_Minimap.texture = renderTexture;
        // Integer halves of the texture size, such as (1024, 512) for a 2048x1024 texture.
        SceneDataController.Instance.center_Larger = new Vector2(renderTexture.width / 2, renderTexture.height / 2);


    }

    #region 墙底地板生成

    /// <summary>
    /// Builds the visible placement grid; UV repeats scale with distance divided by scale, times
    /// two, along the first edge and across it toward the last vertex, one UV per vertex in order
    /// (a rectangle's UVs are its edge lengths).
    /// </summary>
    public void CreatMeshNew(GameObject m_gameObject, Vector3[] newVertices)
    {
        m_gameObject.AddComponent<MeshCollider>();
        m_gameObject.AddComponent<MeshFilter>();
        float scale = SceneDataController.Instance.scale;
        // u runs along the first edge, and v is the direction toward the last vertex with its u
        // part removed, so the two form a flat basis on the polygon. At least two vertices are
        // needed.
        Vector3 u = (newVertices[1] - newVertices[0]).normalized;
        Vector3 v = Vector3.ProjectOnPlane(newVertices[newVertices.Length - 1] - newVertices[0], u).normalized;
        var newUV = new Vector2[newVertices.Length];
        for (int i = 0; i < newVertices.Length; i++)
            newUV[i] = new Vector2(Vector3.Dot(newVertices[i] - newVertices[0], u), Vector3.Dot(newVertices[i] - newVertices[0], v)) / scale * 2;

        int[] newTriangles;
        var triList = new List<int>();
        // A fan from vertex 0 with winding (0, i+2, i+1); four vertices give (0,2,1) and (0,3,2).
        // It covers the shape correctly only for convex polygons, and fewer than three vertices
        // give no triangles.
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
        mesh.uv = newUV;

        mesh.triangles = newTriangles;

        m_gameObject.GetComponent<MeshCollider>().sharedMesh = mesh;

        var material = Resources.Load<Material>("Materials/BoxVisibleForAddModel");
        m_gameObject.AddComponent<MeshRenderer>().material = material;//将材质赋给 MeshRender

    }

    public void CreatMesh(GameObject m_gameObject, Vector3[] newVertices)
    {
        m_gameObject.AddComponent<MeshCollider>();
        m_gameObject.AddComponent<MeshFilter>();

        int[] newTriangles;
        var triList = new List<int>();
        // Same fan and winding as CreatMeshNew, so the grid and this mesh face the same way for
        // the same vertices.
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
        // Normals are recalculated from the fan's winding, which decides which side the shadow
        // material faces.
        mesh.RecalculateNormals();

        m_gameObject.GetComponent<MeshCollider>().sharedMesh = mesh;

        var material = Resources.Load<Material>("Materials/FX_Matte Shadow");
        m_gameObject.AddComponent<MeshRenderer>().material = material;//将材质赋给 MeshRender

        // Every mesh made here goes into this list, the floor and ceiling included, not only the
        // walls.
        FreeLookController.Instance.walls.Add(m_gameObject.GetComponent<MeshRenderer>());

    }

    public void CreatBox(List<Vector3> pointers, float high)
    {

        // Parent only for the visible grid copies; the collider meshes stay at the scene root.
        GameObject wangge = new GameObject("wangge");
        var corners = pointers.ToArray();
        var down = new GameObject("Down");
        var down_ = new GameObject("_Down");
        down_.transform.SetParent(wangge.transform);

        #region 墙底地板赋材质部分
        CreatMeshNew(down_, corners);//地板
        CreatMesh(down, corners);//地面碰撞
        #endregion

        down.layer = LayerMask.NameToLayer("Floor");//地板放入到Floor图层
        for (int i = 0; i < corners.Length; i++)
        {
            var wall = new GameObject(i.ToString());
            var wall_ = new GameObject("_" + i.ToString());

            wall.layer = LayerMask.NameToLayer("Wall");
            // j wraps to 0 on the last corner, so the final wall closes the loop back to the first
            // corner.
            int j = (i + 1) % corners.Length;
            #region 墙底地板赋材质部分
            // The quad is bottom j, bottom i, top i, top j, which makes the fan's winding face the
            // same way for every edge.
            CreatMeshNew(wall_, new Vector3[]{corners[j],corners[i],
           new Vector3(corners[i].x,corners[i].y+high,corners[i].z),
                new Vector3(corners[j].x,corners[j].y+high,corners[j].z)});
            #endregion
            wall_.transform.SetParent(wangge.transform);


            #region 墙底地板赋材质部分
            CreatMesh(wall, new Vector3[]{corners[j],corners[i],
           new Vector3(corners[i].x,corners[i].y+high,corners[i].z),
                new Vector3(corners[j].x,corners[j].y+high,corners[j].z)});
            #endregion

        }

        //法线翻转坐标生成天花板
        var ceilingCorners = new Vector3[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            // The corners are raised in place; this only changes the array made by ToArray, not
            // the pointers list.
            corners[i] += new Vector3(0, high, 0);
            // Reversing the order flips the fan's winding so the ceiling faces the opposite way to
            // the floor; four corners become c3, c2, c1, c0.
            ceilingCorners[corners.Length - 1 - i] = corners[i];
        }

        var up = new GameObject("Up");
        var up_ = new GameObject("_Up");

        #region 墙底地板赋材质部分
        CreatMeshNew(up_, ceilingCorners);//顶板
        up_.transform.SetParent(wangge.transform);

        CreatMesh(up, ceilingCorners);
        #endregion

        up.layer = LayerMask.NameToLayer("Ceiling");

        // The whole grid is handed over and hidden, while the collider meshes for the floor, walls
        // and ceiling stay active.
        ProductsController.Instance.wangge = wangge;
        ProductsController.Instance.wangge.SetActive(false);

    }

    #endregion


}
