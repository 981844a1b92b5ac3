/*
 * Puts the user in a free-look camera mode for a floor plan that SceneDataController supplies as
 * points and a height. A hidden "player" object sits on the floor; the free camera is parented to
 * it and looks at it. The joystick moves that object across the floor, a one-finger swipe orbits
 * the camera around it, and a two-finger swipe raises or lowers it between the floor and ceiling.
 * A pinch changes the main camera's field of view. Touch handlers are subscribed in OnEnable and
 * removed in OnDisable, and they are swapped out while the joystick is held. Selecting a product
 * disables the component, and clearing the selection enables it again.
 */
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;

public partial class FreeLookController : MonoBehaviour

{
    public Vector3 center, defult_camare_position, wallCenter, wallnormal;
    public ETCJoystick joystick;
    /// <summary>
    /// 移动速度
    /// </summary>
    public    float    movespeed  = 0.1f; 

     public   float rotateSpeed;
    /// <summary>
    /// 上下移动的最大值
    /// </summary>
     public	float  upMax;
    public float downMax;

    public float upspeed=0.1f;

    public GameObject canvas_back;
    public GameObject image_back;

    public Camera freeCamera;

    public Camera mainCamera;
    [HideInInspector]
    GameObject playerObject;

    public SusToggle m_susToggle;
    public MenuButtonsController buttonsController;

    public List<MeshRenderer> walls = new List<MeshRenderer>();
    public  bool isFreeLook=false;

    public static FreeLookController Instance;

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        ProductsController.Instance.callback_currentProduct += Instance_callback_currentProduct;



        // Speeds are scaled once by the scene scale, so Start must run only once per instance.
        movespeed *= SceneDataController.Instance.scale;
        upspeed *= SceneDataController.Instance.scale;
        // The vertical range runs from the first floor point's height (floor) up by the room
        // height (ceiling).
        downMax = SceneDataController.Instance.pointers[0].y;
        upMax = SceneDataController.Instance.pointers[0].y + SceneDataController.Instance.high;
        center = CalculateCenter(SceneDataController.Instance.pointers);
        // The default camera spot is above the first floor point, at 1.5 times the room height.
        defult_camare_position = SceneDataController.Instance.pointers[0] + new Vector3(0, SceneDataController.Instance.high * 1.5f, 0);
        playerObject = new GameObject("player");
        playerObject.transform.position = center;
        //初始状态
        mainCamera = Camera.main;
        buttonsController = ProductsController.Instance.panel_Menu.GetComponent<MenuButtonsController>();
        // The four corners of the wall between floor points 1 and 2: the two floor points and the
        // same two raised by the room height.
        List<Vector3> wallpoints = new List<Vector3>() { SceneDataController.Instance.pointers[1],
        SceneDataController.Instance.pointers[2],
         SceneDataController.Instance.pointers[2] + new Vector3(0, SceneDataController.Instance.high, 0),
         SceneDataController.Instance.pointers[1] + new Vector3(0, SceneDataController.Instance.high, 0) };
        wallCenter = CalculateCenter(wallpoints);
        // Gives a horizontal normal to that wall, for example p1=(0,0,0), p2=(1,0,0) gives
        // Cross(up,(1,0,0)) = (0,0,-1).
        wallnormal = Vector3.Cross(Vector3.up, SceneDataController.Instance.pointers[2] - SceneDataController.Instance.pointers[1]).normalized;

      

        // OnEnable has already run before Start and subscribed the handlers, so deactivating here
        // triggers OnDisable and removes them until the object is activated again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Disabling the component while a product is selected runs OnDisable, which stops all
    /// free-look touch input; a null selection enables it and subscribes again.
    /// </summary>
    private void Instance_callback_currentProduct(Transform obj)
    {
        enabled = obj==null;
        joystick.visible = obj==null; 
    }

    private void OnEnable()
    {
        EasyTouch.SetEnableUIDetection(true);
        joystick.onMove.AddListener(Move);
        joystick.onTouchStart.AddListener(JoystickPointerDown);
        joystick.onTouchUp.AddListener(JoystickPointerUp);

        //双手指滑动转视角
        EasyTouch.On_TouchStart2Fingers += EasyTouch_On_TouchStart2Fingers;
        //双手指缩放
        EasyTouch.On_Pinch += EasyTouch_On_Pinch;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        // Removing before adding keeps a single swipe subscription even if the handler was already
        // attached.
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        EasyTouch.On_Swipe += EasyTouch_On_Swipe;
        //双指上下
        EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;


    }

    private void OnDisable()
    {
        EasyTouch.SetEnableUIDetection(false);
        // RemoveAllListeners clears every listener on these joystick events, including any added
        // outside this class.
        joystick.onMove.RemoveAllListeners();
        joystick.onTouchStart.RemoveAllListeners();
        joystick.onTouchUp.RemoveAllListeners();
        //双手指滑动转视角
        EasyTouch.On_TouchStart2Fingers -= EasyTouch_On_TouchStart2Fingers;
        //双手指缩放
        EasyTouch.On_Pinch -= EasyTouch_On_Pinch;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;

        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        //双指上下
        EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;

    }

    /// <summary>
    /// Joystick x/y are mapped onto the camera's right and flattened forward directions, so pushing
    /// up moves the player where the camera faces regardless of its pitch.
    /// </summary>
    void Move(Vector2 vector2)
    {

        Vector3 frontVector = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z).normalized;
        Vector3 rightVector = Camera.main.transform.right;

        playerObject.transform.Translate(frontVector * vector2.y * movespeed + rightVector * vector2.x * movespeed);
    }

    /// <summary>
    /// While the joystick is held, all gesture handlers are detached so the finger on the joystick
    /// can't also rotate, pinch or lift the view.
    /// </summary>
    void JoystickPointerDown()
    {
        Debug.Log("------------点击到方向键--------");
        EasyTouch.On_TouchStart2Fingers -= EasyTouch_On_TouchStart2Fingers;
        EasyTouch.On_Pinch -= EasyTouch_On_Pinch;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        //双指上下
        EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
        joystick.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/2.12/joystickpress");

    }
    void JoystickPointerUp()
    {
        Debug.Log("------------方向键抬起--------");

        EasyTouch.On_TouchStart2Fingers += EasyTouch_On_TouchStart2Fingers;
        //双手指缩放
        EasyTouch.On_Pinch += EasyTouch_On_Pinch;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        // Remove-then-add again prevents a second swipe subscription.
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        EasyTouch.On_Swipe += EasyTouch_On_Swipe;
        //双指上下
        EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
        joystick.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/2.12/joystickdefult");

    }


    public bool control_touch;
    public bool control;
    /// <summary>
    /// A second finger removes one-finger swipe so a two-finger gesture doesn't also orbit the
    /// camera; control_touch records this until the touch ends.
    /// </summary>
    private void EasyTouch_On_TouchStart2Fingers(Gesture gesture)
    {
        Debug.Log("--------------双手指点下-------------");
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        control_touch = true;
    }
    void EasyTouch_On_Pinch(Gesture gesture)
    {
        Debug.Log("--------------双手指缩放控制相机fov-------------");

        // Example: deltaPinch 300 at deltaTime 0.02 gives v = 6, so a 60° FOV becomes 54°.
        float v = Time.deltaTime * gesture.deltaPinch;
        float oldFiled_of_View = Camera.main.fieldOfView;
        Camera.main.fieldOfView -= v;
        // A change that would leave 20–100° is undone by restoring the previous value.
        if (Camera.main.fieldOfView > 100 || Camera.main.fieldOfView < 20)
        {
            Camera.main.fieldOfView = oldFiled_of_View;
        }
    }
    void EasyTouch_On_TouchUp(Gesture gesture)
    {
        Debug.Log("--------------手指抬起-------------");
        if (control_touch)
        {
            // Swipe is restored only when no product is selected.
            if (ProductsController.Instance.CurrentProduct == null)
            {
                EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
                EasyTouch.On_Swipe += EasyTouch_On_Swipe;
            }
            control_touch = false;
        }
    }

    void EasyTouch_On_Swipe(Gesture gesture)
    {
        Debug.Log("----------------自由相机转动-----------");

        Vector3 pos = freeCamera.transform.position;
        Quaternion rot = freeCamera.transform.rotation;
        // Yaw around the player's up axis first, then pitch around the camera's own right axis,
        // both pivoting on the player.
        freeCamera.transform.RotateAround(playerObject.transform.position, playerObject.transform.up, rotateSpeed * gesture.swipeVector.x);

        freeCamera.transform.RotateAround(playerObject.transform.position, freeCamera.transform.right, -rotateSpeed * gesture.swipeVector.y);
        // eulerAngles.x lies in 0–360, so looking above the horizon (for example 350) is also
        // rejected. On a rejected pitch, the saved pose is restored and only the yaw is applied
        // again.
        if (freeCamera.transform.eulerAngles.x > 80 || freeCamera.transform.eulerAngles.x < 5)
        {
            freeCamera.transform.position = pos;
            freeCamera.transform.rotation = rot;
            freeCamera.transform.RotateAround(playerObject.transform.position, playerObject.transform.up, rotateSpeed * gesture.swipeVector.x);
            freeCamera.transform.RotateAround(playerObject.transform.position, freeCamera.transform.right, 0);

        }
    }
    void EasyTouch_On_Swipe2Fingers(Gesture gesture)
    {
        Debug.Log("----------------自由相机上下移动-----------");

        float val = gesture.deltaPosition.y * upspeed;
        // Movement past the ceiling while moving up, or past the floor while moving down, is
        // zeroed. A move inside the range can still overshoot by one step.
        if ((playerObject.transform.position.y >= upMax && gesture.deltaPosition.y > 0) 
            || (playerObject.transform.position.y <= downMax && gesture.deltaPosition.y < 0))
        {
            val = 0;
        }
        playerObject.transform.Translate(0, val, 0);
    }

    /// <summary>
    /// Shows the free-look controls and hides the normal ones on both the toggle panel and the
    /// menu, then places the player at the room centre and the camera at its default spot.
    /// </summary>
    public void BeginFreeLook(SusToggle susToggle)
    {
        isFreeLook = true;
        
        joystick.gameObject.SetActive(true);
        m_susToggle = susToggle;
        m_susToggle.freebutton.gameObject.SetActive(false);
        m_susToggle.rendersetting.gameObject.SetActive(false);
        m_susToggle.totalToggle.isOn = false;
        m_susToggle.normalbutton.gameObject.SetActive(true);

        buttonsController.button_Quit.gameObject.SetActive(false);
        buttonsController.Button_resetFreeLook.gameObject.SetActive(true);
        buttonsController.button_Four_SaveAndQuit.gameObject.SetActive(false);
        buttonsController.button_Three_SaveAndQuit.gameObject.SetActive(false);
        // Clearing first keeps repeated BeginFreeLook calls from stacking reset handlers.
        buttonsController.Button_resetFreeLook.onClick.RemoveAllListeners();
        buttonsController.Button_resetFreeLook.onClick.AddListener(ResetFreeLook);


        playerObject.transform.position = center;
        freeCamera.transform.position = defult_camare_position;
        // Parenting with worldPositionStays=true keeps the camera's world spot, so later player
        // moves carry the camera along.
        freeCamera.transform.SetParent(playerObject.transform, true);
        freeCamera.transform.LookAt(playerObject.transform);
        freeCamera.gameObject.SetActive(true);
        mainCamera.gameObject.SetActive(false);
        canvas_back.SetActive(false);
        image_back.SetActive(false);
        for (int i = 0; i < walls.Count; i++)
        {
            walls[i].material = Resources.Load<Material>("Materials/FreeLookMat");
        }
    }

    /// <summary>
    /// Reverses BeginFreeLook's UI and camera switch, then deactivates this object, which runs
    /// OnDisable and detaches all input.
    /// </summary>
    public void ReturnToNormal()
    {
        isFreeLook = false;
        joystick.gameObject.SetActive(false);

        m_susToggle.freebutton.gameObject.SetActive(true);
        m_susToggle.rendersetting.gameObject.SetActive(true);
        m_susToggle.normalbutton.gameObject.SetActive(false);
        m_susToggle.totalToggle.isOn = false;

        buttonsController.button_Quit.gameObject.SetActive(true);
        buttonsController.Button_resetFreeLook.gameObject.SetActive(false);
        buttonsController.button_Four_SaveAndQuit.gameObject.SetActive(true);
        buttonsController.button_Three_SaveAndQuit.gameObject.SetActive(true);

        freeCamera.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        canvas_back.SetActive(true);
        image_back.SetActive(true);
        for (int i = 0; i < walls.Count; i++)
        {
            walls[i].material = Resources.Load<Material>("Materials/FX_Matte Shadow");
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns the player and camera to the BeginFreeLook start pose and resets the free camera's
    /// FOV to 80.
    /// </summary>
    void ResetFreeLook()
    {
        playerObject.transform.position = center;
        freeCamera.transform.position = defult_camare_position;
        freeCamera.fieldOfView = 80;
        freeCamera.transform.LookAt(playerObject.transform);
    }
    

    /// <summary>
    /// Arithmetic mean of the points; an empty list divides by zero and gives NaN components.
    /// </summary>
    Vector3 CalculateCenter(List<Vector3> pointers)
    {
        Vector3 center = Vector3.zero;
        for (int i = 0; i < pointers.Count; i++)
        {
            center += pointers[i];
        }
        return center / pointers.Count;
    }
}
