/*
 * Moves a draggable screen handle so it follows a point on the object reached through
 * MeshController, and turns drags on the handle into view changes. Every frame, CalculateWithSide
 * rebuilds the world pivot from two points in g1's local space (v2/vv2 for Right, v3/vv3 for Left
 * and Center). For Left and Right it also places the handle at the pivot's screen position while
 * that position is inside the viewport. While the handle is pressed, RotateAround turns g1's root
 * about the pivot for Left and Right, or pitches the main camera for Center. Press and release
 * hide and restore the sibling handles, the step-one panel and the optional slider, and toggle
 * meshController.b.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class UIFollow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// centerPoint is the world-space pivot that CalculateWithSide rebuilds every frame and that
    /// RotateAround turns about.
    /// </summary>
    private Vector3 centerPoint, center_Axis;

    private bool pointerDown;

    public float speed = 10;
    MeshController meshController;

    public WhichSide side;
    public GameObject panel_slider;

    /// <summary>
    /// Sign of the last vertical drag in Center mode, where 0 means no direction yet; it decides
    /// which arrow image is highlighted and is reset on release.
    /// </summary>
    private float cur_delt_Y = 0;

    /// <summary>
    /// True when the pivot projects outside the viewport; in that case the handle keeps its last
    /// position.
    /// </summary>
    public bool outofrange;

    /// <summary>
    /// Lets the first CalculateWithSide after enabling clamp an off-screen pivot onto the viewport
    /// edge; OnDisable sets it back to true.
    /// </summary>
    public bool isfirst = true;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (panel_slider)
        {
            panel_slider.SetActive(true);
            this.GetComponent <Image>().enabled = false;
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        pointerDown = true;
        meshController.b = false;

        Transform tran = this.transform.parent;
        // t runs over this handle's siblings under the same parent; all but this handle are
        // hidden while it is pressed.
        foreach (Transform t in tran)
        {
            // Siblings are matched by name, so a sibling that shares this handle's name stays
            // visible.
            if (t.gameObject.name != this.gameObject.name)
            {
                t.gameObject.SetActive(false);
            }
        }
        tran.parent.GetComponent<CanvasOverlayEventsController>().panal_StepOne.SetActive(false);
        // The default(WhichSide) test also admits the enum's zero value, whichever member that is.
        if (side == WhichSide.Left || side == default(WhichSide))
        {
            this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (panel_slider)
        {
            panel_slider.SetActive(false);
            this.GetComponent<Image>().enabled = true;
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            cur_delt_Y = 0;
            this.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1);
            this.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1);
        }
        // Release reactivates every sibling, including any that were already inactive before the
        // press.
        pointerDown = false;
        meshController.b = true;
        Transform tran = this.transform.parent;
        foreach (Transform t in tran)
        {
            t.gameObject.SetActive(true);
        }
        tran.parent.GetComponent<CanvasOverlayEventsController>().panal_StepOne.SetActive(true);
        if (side == WhichSide.Left || side == default(WhichSide))
        {
            this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        meshController = MeshController.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // The pivot is refreshed first, so this frame's rotation uses g1's current placement.
        CalculateWithSide(side);

        if (pointerDown)
        {
            RotateAround(side);
        }
    }

    private void RotateAround(WhichSide side)
    {
        MeshController.Instance.Changed_HeightOrWidthight (3);
        float x = 0;
        float z = 0;
        // Without a touch, x and z stay 0, so nothing turns and the Center highlight logic is
        // skipped.
        if (Input.touchCount > 0)
        {
            // Delta is scaled by frame time; for example, a 20 px move in a 0.016 s frame gives
            // 0.32, which speed 10 turns into 3.2 degrees.
            x = Input.GetTouch(0).deltaPosition.x * Time.deltaTime;
            z = Input.GetTouch(0).deltaPosition.y * Time.deltaTime;
        }

        switch (side)
        {
            case WhichSide.Right:
                // The rotation is applied and then reversed by the same angle if
                // CheckCamareOutOfRange reports true, so a step that leaves the allowed range is
                // cancelled as a whole.
                meshController.g1.transform.root.RotateAround(centerPoint, Vector3.up, x * speed * -1);
                if (MeshController.Instance.CheckCamareOutOfRange())
                {
                    meshController.g1.transform.root.RotateAround(centerPoint, Vector3.up, x * speed);
                }
                break;
            case WhichSide.Left:
                meshController.g1.transform.root.RotateAround(centerPoint, Vector3.up, x * speed * -1);
                if (MeshController.Instance.CheckCamareOutOfRange())
                {
                    meshController.g1.transform.root.RotateAround(centerPoint, Vector3.up, x * speed);
                }
                break;
            case WhichSide.Center:

                // eulerAngles.x reads back in the 0–360 range, so a negative pitch appears as a
                // value near 360.
                Camera.main.transform.eulerAngles += new Vector3(z * speed, 0, 0);

                if (z != 0)
                {
                    // The highlight changes only on the first non-zero drag or when the direction
                    // reverses (a negative product, for example 0.3 × -0.2); z > 0 lights child 0
                    // and z < 0 lights child 1.
                    if (cur_delt_Y != 0)
                    {
                        if (cur_delt_Y * z < 0)
                        {
                            cur_delt_Y = z;
                            if (z > 0)
                            {
                                this.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(0.25f, 0.62f, 1);
                                this.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1);
                            }
                            else
                            {
                                this.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = new Color(0.25f, 0.62f, 1);
                                this.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1);
                            }
                        }
                    }
                    else
                    {
                        cur_delt_Y = z;
                        if (z > 0)
                        {
                            this.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(0.25f, 0.62f, 1);
                            this.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1);
                        }
                        else
                        {
                            this.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = new Color(0.25f, 0.62f, 1);
                            this.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1);
                        }
                    }
                }

                // Pitch is clamped to ±45°: a reading of 60 becomes 45, and a reading of 300
                // becomes -45, which is stored as 315.
                if (Camera.main.transform.eulerAngles.x > 45 && Camera.main.transform.eulerAngles.x < 180)
                {
                    Camera.main.transform.eulerAngles = new Vector3(45, 0, 0);
                }
                else if (Camera.main.transform.eulerAngles.x < 315 && Camera.main.transform.eulerAngles.x > 180)
                {
                    Camera.main.transform.eulerAngles = new Vector3(-45, 0, 0);
                }
                if (panel_slider)
                {
                    Debug.Log(Camera.main.transform.eulerAngles);
                    // Above 180 the slider runs top-to-bottom and shows 360 - x, so 330 reads as
                    // 30; otherwise it runs bottom-to-top and shows x directly.
                    if (Camera.main.transform.eulerAngles.x > 180)
                    {
                        if (panel_slider.GetComponent<Slider>().direction != Slider.Direction.TopToBottom)
                        {
                            panel_slider.GetComponent<Slider>().SetDirection(Slider.Direction.TopToBottom, true);
                        }
                        panel_slider.GetComponent<Slider>().value = (Camera.main.transform.eulerAngles.x - 360f) * -1f;

                    }
                    else
                    {
                        if (panel_slider.GetComponent<Slider>().direction != Slider.Direction.BottomToTop)
                        {
                            panel_slider.GetComponent<Slider>().SetDirection(Slider.Direction.BottomToTop, true);
                        }
                        panel_slider.GetComponent<Slider>().value = Camera.main.transform.eulerAngles.x;
                    }
                }


                break;
            default:
                break;
        }

    }

    public void CalculateWithSide(WhichSide side)
    {

        switch (side)
        {
            case WhichSide.Right:
                centerPoint = CalculateCenter(meshController.g1.transform, meshController.v2, meshController.vv2);

                Vector3 screenPos = Camera.main.WorldToScreenPoint(centerPoint);
                // On the first pass after enabling, an off-screen coordinate is clamped to the
                // viewport edge, so the range test below passes and the handle snaps to the edge;
                // later frames leave an off-screen handle where it was.
                if (isfirst)
                {
                    isfirst = false;
                    if (Camera.main.ScreenToViewportPoint(screenPos).x < 0)
                    {
                        screenPos.x = Camera.main.ViewportToScreenPoint(new Vector3(0, 0, 0)).x;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).x > 1)
                    {
                        screenPos.x = Camera.main.ViewportToScreenPoint(new Vector3(1, 0, 0)).x;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).y < 0)
                    {
                        screenPos.y = Camera.main.ViewportToScreenPoint(new Vector3(0, 0, 0)).y;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).y > 1)
                    {
                        screenPos.y = Camera.main.ViewportToScreenPoint(new Vector3(0, 1, 0)).y;
                    }
                }
                if (Camera.main.ScreenToViewportPoint(screenPos).x < 0 ||  Camera.main.ScreenToViewportPoint(screenPos).x>1
                 || Camera.main.ScreenToViewportPoint(screenPos).y < 0 || Camera.main.ScreenToViewportPoint(screenPos).y > 1 )
                {
                    outofrange = true;
                }
                else { outofrange = false; }

                if (!outofrange)
                {
                    transform.position = new Vector3(screenPos.x, screenPos.y, 0);
                }
                break;
            case WhichSide.Left:
                centerPoint = CalculateCenter(meshController.g1.transform, meshController.v3, meshController.vv3);

                screenPos = Camera.main.WorldToScreenPoint(centerPoint);


                if (isfirst)
                {
                    isfirst = false;
                    if (Camera.main.ScreenToViewportPoint(screenPos).x < 0)
                    {
                        screenPos.x = Camera.main.ViewportToScreenPoint(new Vector3(0, 0, 0)).x;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).x > 1)
                    {
                        screenPos.x = Camera.main.ViewportToScreenPoint(new Vector3(1, 0, 0)).x;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).y < 0)
                    {
                        screenPos.y = Camera.main.ViewportToScreenPoint(new Vector3(0, 0, 0)).y;
                    }
                    if (Camera.main.ScreenToViewportPoint(screenPos).y > 1)
                    {
                        screenPos.y = Camera.main.ViewportToScreenPoint(new Vector3(0, 1, 0)).y;
                    }
                }

                if (Camera.main.ScreenToViewportPoint(screenPos).x < 0 ||  Camera.main.ScreenToViewportPoint(screenPos).x>1
                 || Camera.main.ScreenToViewportPoint(screenPos).y < 0 || Camera.main.ScreenToViewportPoint(screenPos).y > 1 )
                {
                    outofrange = true;
                }
                else { outofrange = false; }
                if (!outofrange)
                {
                    transform.position = new Vector3(screenPos.x, screenPos.y, 0);
                }
                break;
            case WhichSide.Center:
                // Center only records the world midpoint of v3 and vv3 and the vector from v3 to
                // v2; the handle itself is not moved.
                centerPoint = (meshController.g1.transform.TransformPoint(meshController.v3) + meshController.g1.transform.TransformPoint(meshController.vv3)) / 2;
                center_Axis = meshController.g1.transform.TransformPoint(meshController.v2) - meshController.g1.transform.TransformPoint(meshController.v3);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Resetting isfirst makes the next enable clamp the handle onto the screen again.
    /// </summary>
    private void OnDisable()
    {
        isfirst = true;
        Debug.Log("fasdfsadfsaf");
    }
    private void OnEnable()
    {
        Debug.Log("onenable");
    }

    /// <summary>
    /// Builds a TRS matrix from trans's world position, world rotation and localScale, transforms
    /// both points and averages them. For example, with position (1,0,0), identity rotation and
    /// scale 1, the points (0,0,0) and (2,0,0) give (2,0,0).
    /// </summary>
    private Vector3 CalculateCenter(Transform trans, Vector3 v1, Vector3 v2)
    {
        Matrix4x4 m = new Matrix4x4();
        m.SetTRS(trans.position, trans.rotation, trans.localScale);

        Vector4 v4_1 = new Vector4(v1.x, v1.y, v1.z, 1);
        Vector4 v4_2 = new Vector4(v2.x, v2.y, v2.z, 1);
        Vector3 v3_1 = new Vector3((m * v4_1).x, (m * v4_1).y,  (m * v4_1).z);
        Vector3 v3_2 = new Vector3((m * v4_2).x, (m * v4_2).y,  (m * v4_2).z);

        return (v3_1 + v3_2) / 2;
    }

    /// <summary>
    /// Single-point form, using the same TRS transform without averaging.
    /// </summary>
    private Vector3 CalculateCenter(Transform trans, Vector3 v1)
    {
        Matrix4x4 m = new Matrix4x4();
        m.SetTRS(trans.position, trans.rotation, trans.localScale);

        Vector4 v4_1 = new Vector4(v1.x, v1.y, v1.z, 1);

        return new Vector3((m * v4_1).x, (m * v4_1).y,  (m * v4_1).z);
    }

}
