/*
 * Holds scene-wide settings in a singleton kept across scene loads, and maps points between the
 * screen and the main camera's render texture. When the camera renders to a texture, that texture
 * fills a centered region of the screen, screen_Change_width by screen_Change_height as fractions,
 * zoomed by background_size_times about center_Larger. ScreenVectorChange and
 * ChangeToRealScreenVector convert in each direction. Update opens an exit confirmation on Escape,
 * and escBtn_canuse blocks a second dialog until one closes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SceneDataController : MonoBehaviour
{
    public List<Vector3> pointers = new List<Vector3>();
    static SceneDataController instance;

    public Vector2 center_Larger;

    public string cameraset_type;
    public string _id;
    public float high;

    public float screen_Change_width = 1;//围栏渲染宽度
    public float screen_Change_height = 1;//围栏渲染高度
    public float background_size_times = 1;//背景放大倍数
    public string floorTexture = "board";//地板类型

    public string light_direction = "top"; //光线方向

    public float scale = 1;//筒灯大小缩放比例


    public Dictionary<string, Sprite> dic_Background = new Dictionary<string, Sprite>();
    public Sprite background;

    //镜头相关属性
    public CameraData cameraData;

    //可以加载背景资源的地方
    public bool canAdjustBackground = false;

    public bool escBtn_canuse = true;

    /// <summary>
    /// Finds an existing SceneDataController or creates one on a new GameObject; unlike
    /// MeshController.Instance, it calls no Init.
    /// </summary>
    public static SceneDataController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SceneDataController)) as SceneDataController;
                if (instance == null)
                {
                    string s = "Singleton of " + typeof(SceneDataController);
                    instance = new GameObject(s).AddComponent<SceneDataController>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 将屏幕点击位置转换为虚拟背景位置
    /// </summary>
    /// <param name="real_ScreenPointer">真实的屏幕位置</param>
    /// <returns></returns>
    public Vector2 ScreenVectorChange(Vector2 real_ScreenPointer)
    {
        // Without a target texture, screen and background coordinates coincide and the point is
        // returned as is.
        if (Camera.main.targetTexture == null)
        {
            return real_ScreenPointer;
        }
        //将屏幕位置转换成百分比（0-1）
        float real_x = real_ScreenPointer.x / Screen.width;
        float real_y = real_ScreenPointer.y / Screen.height;

        //根据屏幕的百分比转换成在rendertexture的点击位置
        float _x = (1 - screen_Change_width) / 2.0f;//围栏渲染时的宽度
        float _y = (1 - screen_Change_height) / 2.0f;//围栏渲染时的高度

        float virtual_x = 0;
        float virtual_y = 0;

        //从图片渲染的角度来算位置
        if (real_x >= 1 - _x)
        {
            // (-1000, -1000) marks a point on or outside the rendered region, borders included;
            // callers must test for it.
            return new Vector2(-1000, -1000);


        }
        if (real_x <= _x)
        {
            return new Vector2(-1000, -1000);
        }
        if (real_y >= 1 - _y)
        {
            return new Vector2(-1000, -1000);
        }
        if (real_y <= _y)
        {
            return new Vector2(-1000, -1000);
        }

        // Example: on a 1000×800 screen with margin 0.1, touch x 550 and texture width 1024 give
        // (0.55 - 0.1) / 0.8 * 1024 = 576. With background_size_times 2 and center_Larger.x 512,
        // the next step gives 576 / 2 - 256 + 512 = 544.
        virtual_x = (real_x - _x) / (1 - 2 * _x) * Camera.main.targetTexture.width;
        virtual_y = (real_y - _y) / (1 - 2 * _y) * Camera.main.targetTexture.height;

        virtual_x = virtual_x / background_size_times - Camera.main.targetTexture.width / (2f * background_size_times) + center_Larger.x;
        virtual_y = virtual_y / background_size_times - Camera.main.targetTexture.height / (2f * background_size_times) + center_Larger.y;

        return new Vector2(virtual_x, virtual_y);
    }

    /// <summary>
    /// 将数据库里的正对于背景的坐标转换到一般屏幕上
    /// </summary>
    /// <param name="virtual_ScreenPointer"></param>
    /// <returns></returns>
    public Vector2 ChangeToRealScreenVector(Vector2 virtual_ScreenPointer)
    {
        float virtual_x;
        float virtual_y;

        // The reverse of ScreenVectorChange: the zoom about center_Larger is applied, then the
        // point is normalized and clamped into the rendered area.
        if (Camera.main.targetTexture != null)
        {
            // Example, reversing the one above: (544 - 512) * 2 + 512 = 576, and 576 / 1024 =
            // 0.5625.
            virtual_x = ((virtual_ScreenPointer.x - center_Larger.x) * background_size_times + Camera.main.targetTexture.width / 2f) / Camera.main.targetTexture.width;
            virtual_y = ((virtual_ScreenPointer.y - center_Larger.y) * background_size_times + Camera.main.targetTexture.height / 2f) / Camera.main.targetTexture.height;
        }
        else
        {
            virtual_x = virtual_ScreenPointer.x / Screen.width;
            virtual_y = virtual_ScreenPointer.y / Screen.height;
        }

        float _x = (1 - screen_Change_width) / 2.0f;
        float _y = (1 - screen_Change_height) / 2.0f;

        float realx = 0;
        float realy = 0;

        float _x_x = _x * Screen.width;
        float _y_y = _y * Screen.height;

        // Clamping places points beyond the texture on the region's edge instead of off it.
        if (virtual_x >= 1)
        {
            virtual_x = 1.0f;
        }
        else if (virtual_x <= 0)
        {
            virtual_x = 0;
        }
        if (virtual_y >= 1)
        {
            virtual_y = 1.0f;
        }
        else if (virtual_y <= 0)
        {
            virtual_y = 0;
        }
        // Continuing the example: 0.5625 * (1000 - 200) + 100 = 550, the original touch.
        realx = virtual_x * (Screen.width - 2 * _x_x) + _x_x;
        realy = virtual_y * (Screen.height - 2 * _y_y) + _y_y;

        return new Vector2(realx, realy);
    }

    /// <summary>
    /// Sets the pivot, then places the rect so its offset from the zoom center is scaled by the
    /// texture size and background_size_times; Camera.main.targetTexture must be set. Example:
    /// pivot (0.5, 0.5) with center_Larger at the texture's middle gives anchoredPosition (0, 0).
    /// </summary>
    public void SetPivot(RectTransform rect, Vector2 pivot)
    {
        rect.pivot = pivot;
        //设置锚点对中心修改完锚点后，通过获取中心点与锚点的偏差来调整ui位置
        Vector2 lastCenter = new Vector2(center_Larger.x / Camera.main.targetTexture.width, center_Larger.y / Camera.main.targetTexture.height);
        rect.anchoredPosition = new Vector2((rect.pivot - lastCenter).x * Camera.main.targetTexture.width * background_size_times, (rect.pivot - lastCenter).y * Camera.main.targetTexture.height * background_size_times);
    }

    void OnBackclickToCancel() // 点击遮罩背景后回调
    {
        escBtn_canuse = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && escBtn_canuse)
        {
            // Cleared before the dialog is built, so a repeated Escape cannot stack dialogs; the
            // background-click callback and both buttons set it back.
            escBtn_canuse = false;
            WarningWindowClicked clickToCancle = Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"));
            clickToCancle.transform.SetParent(UIRoot.Instance.transform, false);
            clickToCancle.OnBackImageClicked += OnBackclickToCancel;
            MessageNoTitle sureCancel = MessageNoTitle.Show("tip_exitEditor", "quit", "continueDesign", clickToCancle.transform,
                () =>
                {
                    escBtn_canuse = true;
                    Bridging.CallIosMethod("ExitUnity", string.Empty);
                },
                () =>
                {
                    escBtn_canuse = true;
                    Destroy(clickToCancle.gameObject);
                }
                );
        }
    }
    public void Init()
    {

    }
}
