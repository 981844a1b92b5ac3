/*
 * Drives one on-screen handle for a face of the box built by MeshController. Start shifts the
 * handle by the camera's viewport offset, and while the pointer is held, Update calls MoveWalls on
 * the shared controller every frame for the face named by sign_WallSpace. Pressing clears the
 * controller's b flag and releasing sets it again, so the controller's own touch handling pauses
 * during a drag. ShowSign runs at start and on any touch or held mouse button. It shows the handle
 * image and hides Button_Set_Size only while a tracked box corner lies outside the viewport on
 * this handle's side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    MeshController meshController;

    
    /// <summary>
    /// Both the getter, on first read, and the setter store MeshController.Instance in the cached
    /// field.
    /// </summary>
    public MeshController Controller
    {
        get
        {
            if (meshController==null)
            {
                meshController = MeshController.Instance;
            }
            return meshController;
        }
        set
        {
            meshController = MeshController.Instance;
        }
    }

    /// <summary>
    /// Chooses which face this handle moves, and which corner and viewport edge ShowSign tests;
    /// None and Forword do nothing in InitPosition or ShowSign.
    /// </summary>
    public WallSpace sign_WallSpace;

    public RectTransform title_rect;

    private bool pointerDown;//按下就一直拖动

    private RectTransform rect_trans;//UI图标的父物体


    void Awake()
    {
        rect_trans = transform as RectTransform;
    }

    // Use this for initialization
    void Start()
    {
        InitPosition();
        ShowSign();
    }


    /// <summary>
    /// Shifts the handle once by the main camera's viewport origin, scaled by 2048 per screen
    /// width. Down and Up move vertically by rect.y, and Left and Right move horizontally by
    /// rect.x, each pair in opposite directions.
    /// </summary>
    private void InitPosition()
    {
        switch (sign_WallSpace)
        {
            case WallSpace.None:
                break;
            case WallSpace.Down:
                // Example: rect.y 0.1 on a 1024×768 screen gives 0.1 * 2048 / 1024 * 768 = 153.6
                // units up.
                rect_trans.localPosition += new Vector3(0, Camera.main.gameObject.GetComponent<Camera>().rect.y * 2048 / Screen.width * Screen.height, 0);
                break;
            case WallSpace.Right:
                rect_trans.localPosition -= new Vector3(Camera.main.gameObject.GetComponent<Camera>().rect.x * 2048, 0, 0);
                break;
            case WallSpace.Forword:
                break;
            case WallSpace.Left:
                rect_trans.localPosition += new Vector3(Camera.main.gameObject.GetComponent<Camera>().rect.x * 2048, 0, 0);
                break;
            case WallSpace.Up:
                rect_trans.localPosition -= new Vector3(0, Camera.main.gameObject.GetComponent<Camera>().rect.y * 2048 / Screen.width * Screen.height, 0);
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The wall is rebuilt every frame the pointer stays down, whether or not it moves;
        // MoveWalls itself reads the first touch's delta.
        if (pointerDown)
        {
            Controller.MoveWalls(sign_WallSpace);
        }
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            ShowSign();
        }
    }

    /// <summary>
    /// Maps a box corner from g1's space to the viewport: Down and Right test v2, and Left and Up
    /// test vv3. A coordinate below 0 or above 1 on the handle's axis means that side of the box is
    /// off screen.
    /// </summary>
    public void ShowSign()
    {
        switch (sign_WallSpace)
        {
            case WallSpace.None:
                break;
            case WallSpace.Down:
                Vector3 world_down = CalculateWorldPosition(Controller.g1.transform, Controller.v2);

                float down_ViewY = Camera.main.WorldToViewportPoint(world_down).y;
                if (down_ViewY < 0)
                {
                    GetComponent<Image>().enabled = true;
                    Button_Set_Size.SetActive(false);
                }
                else
                {
                    GetComponent<Image>().enabled = false;
                    Button_Set_Size.SetActive(true);
                }
                break;
            case WallSpace.Right:
                Vector3 world_Right = CalculateWorldPosition(Controller.g1.transform, Controller.v2);

                float right_ViewX = Camera.main.WorldToViewportPoint(world_Right).x;
                if (right_ViewX > 1)
                {
                    GetComponent<Image>().enabled = true;
                    Button_Set_Size.SetActive(false);
                }
                else
                {
                    GetComponent<Image>().enabled = false;
                    Button_Set_Size.SetActive(true);
                }
                break;
            case WallSpace.Forword:
                break;
            case WallSpace.Left:
                Vector3 world_Left = CalculateWorldPosition(Controller.g1.transform, Controller.vv3);

                float left_ViewX = Camera.main.WorldToViewportPoint(world_Left).x;
                if (left_ViewX < 0)
                {
                    GetComponent<Image>().enabled = true;
                    Button_Set_Size.SetActive(false);
                }
                else
                {
                    GetComponent<Image>().enabled = false;
                    Button_Set_Size.SetActive(true);
                }
                break;
            case WallSpace.Up:
                Vector3 world_Up = CalculateWorldPosition(Controller.g1.transform, Controller.vv3);

                float up_ViewY = Camera.main.WorldToViewportPoint(world_Up).y;
                if (up_ViewY > 1)
                {
                    GetComponent<Image>().enabled = true;
                    Button_Set_Size.SetActive(false);
                    // Example: on a 1024×768 screen this is (768 - 106) * -1 * 2 = -1324; the else
                    // branch puts the title back at -106.
                    title_rect.anchoredPosition = new Vector2(0, (Screen.height - 106)   * -1 *( 2048f/Screen.width));
                }
                else
                {
                    GetComponent<Image>().enabled = false;
                    Button_Set_Size.SetActive(true);
                    title_rect.anchoredPosition = new Vector2(0, -106);
                }
                break;
            default:
                break;
        }
    }

	public GameObject Button_Set_Size;

    /// <summary>
    /// Builds a TRS matrix and multiplies a point with w = 1 so the translation applies. Because it
    /// pairs world position and rotation with localScale, it matches Transform.TransformPoint when
    /// trans has no parent.
    /// </summary>
    Vector3 CalculateWorldPosition(Transform trans, Vector3 localPoint)
    {
        Matrix4x4 matrix = new Matrix4x4();
        matrix.SetTRS(trans.position, trans.rotation, trans.localScale);
        Vector4 v4 = new Vector4(localPoint.x, localPoint.y, localPoint.z, 1);
        Vector4 worldV4 = matrix * v4;
        return new Vector3(worldV4.x, worldV4.y, worldV4.z);
    }




    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {
        // Clearing Controller.b stops MeshController.LateUpdate from picking faces by raycast or running
        // its own MoveWalls while this handle drags.
        Controller.b = false;
        pointerDown = true;
    }

    #endregion

    #region IPointerUpHandler implementation

    /// <summary>
    /// Hands face picking and wall moves back to MeshController.LateUpdate and stops this handle's
    /// per-frame MoveWalls.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Controller.b = true;
        pointerDown = false;
    }

    #endregion
}
