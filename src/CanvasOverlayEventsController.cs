/*
 * Drives the overlay UI for framing a photo with a 3D box. The user may first rotate the photo,
 * then moves the box, can enter a real height or width on a scroll ruler to fix the scene scale,
 * and finally hands camera and box data to scene 2. Start hooks the buttons to step handlers,
 * which switch panels and the MeshController editing flag b. The photo upload starts on the first
 * advance and fills DataManager.return_photodata later, and both finishing paths stop while it is
 * still null. The labels beside the box are recomputed from scale and corner points whenever
 * MeshController raises its change event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public partial class CanvasOverlayEventsController : MonoBehaviour
{
    /// <summary>
    /// Local positions of the six navigation buttons as laid out in the scene, captured in Start so
    /// RecoverPosition can put them back.
    /// </summary>
    private Vector3 stepFirstReturnPosition, stepFirstNextPosition, stepOneReturnPosition, stepOneNextPosition, scaleToolReturnPosition, scaleToolNextPosition;
    // 导航部分
    [SerializeField]
    public Button
        stepFirst_Return,
        stepFirst_Next,
        stepOneButton_Return,
        stepOneButton_Next,
        SetScaleToolButton_Return,
        SetScaleToolButton_Next,
        height_Right,
        height_Left,
        width_Up,
        width_Down,
        Warning_Enter,
        Warning_SetSize,
        panel_stepfirst;
    public Toggle toggle_Default;
    public GameObject panal_StepFirst, panal_Controller, panal_StepOne, panal_SetScaleTool, panal_Warning,image_Loading;
    public ScrollViewRuler scrollViewRuler;
    public RectTransform arrow;
    /// <summary>
    /// Screen-space y offset added to both height labels when HeightOrWidthHasChanged places them
    /// at the midpoints of the box's side edges.
    /// </summary>
    public float Offset_Height_Rular;
    private MeshController meshController;
    /// <summary>
    /// Set only by SetScaleToolNextStep; while false, StepOneNextStep shows the warning panel
    /// instead of finishing.
    /// </summary>
    private bool isSetRular;
    /// <summary>
    /// Last measured height and width in whole centimetres, written by HeightOrWidthHasChanged and
    /// read back to preset the ruler; 253 means 2 m 53 cm.
    /// </summary>
    private int showValue_height, showValue_width;
    /// <summary>
    /// Which dimension the ruler sets: 1 for height, 2 for width, chosen by the last label button
    /// pressed and read by SetScaleToolNextStep.
    /// </summary>
    private int setRular_Type = 1;

    /// <summary>
    /// Cleared on the first StepFirstNext so the upload starts once and rotation is locked
    /// afterwards.
    /// </summary>
    public bool isfirst = true;

    void Awake()
    {
        meshController = MeshController.Instance;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Captured before any handler can move things; InitTheButtonsPosition moves the buttons'
        // parents, not the buttons themselves.
        stepFirstReturnPosition = stepFirst_Return.transform.localPosition;
        stepFirstNextPosition = stepFirst_Next.transform.localPosition;

        stepOneReturnPosition = stepOneButton_Return.transform.localPosition;
        stepOneNextPosition = stepOneButton_Next.transform.localPosition;

        scaleToolReturnPosition = SetScaleToolButton_Return.transform.localPosition;
        scaleToolNextPosition = SetScaleToolButton_Next.transform.localPosition;


        // Lays out the navigation bars for the rotation already stored in DataManager before the
        // first frame.
        InitTheButtonsPosition();
        stepFirst_Return.onClick.AddListener(StepFirstReturn);
        stepFirst_Next.onClick.AddListener(StepFirstNext);
        // The whole step-first panel also acts as a Next button.
        panel_stepfirst.onClick.AddListener(StepFirstNext);


        stepOneButton_Return.onClick.AddListener(StepOneReturn);
        stepOneButton_Next.onClick.AddListener(StepOneNextStep);


        SetScaleToolButton_Return.onClick.AddListener(SetScaleToolReturn);
        SetScaleToolButton_Next.onClick.AddListener(SetScaleToolNextStep);

        Warning_SetSize.onClick.AddListener(SetSizeFromWarning);
        Warning_Enter.onClick.AddListener(FinishWithNoSize);

        // Each pair of label buttons shares one handler; the flag picks which edge of the box the
        // arrow is drawn along.
        height_Right.onClick.AddListener(delegate { SetHeightButtonClick(false); });
        height_Left.onClick.AddListener(delegate { SetHeightButtonClick(true); });
        width_Up.onClick.AddListener(delegate { SetWidthButtonClick(true); });
        width_Down.onClick.AddListener(delegate { SetWidthButtonClick(false); });
        // Keeps the labels on the box as it changes; the handler takes 1 for height, 2 for width
        // and 3 for both.
        MeshController.Instance.Changed_HeightOrWidthight += HeightOrWidthHasChanged;

        turnRight.onClick.AddListener(TurnRight);
        turnLeft.onClick.AddListener(TurnLeft);
    }

    public AdjustScreen adjustScreen;
    public Button turnRight, turnLeft;
    /// <summary>
    /// Turns the stored photo angle by a quarter turn, redraws the photo and lays the bars out
    /// again, since an odd number of quarter turns changes orientation. The angle is not wrapped,
    /// so values such as -90 and 270 both occur.
    /// </summary>
    void TurnLeft()
    {
        DataManager.Instance.rotate_Image -= 90;
        adjustScreen.HandlerPhoto(DataManager.Instance.rotate_Image);
        InitTheButtonsPosition();
    }
    /// <summary>
    /// Mirror of TurnLeft; both buttons are hidden after the first StepFirstNext, so the angle is
    /// fixed once the upload has started.
    /// </summary>
    void TurnRight()
    {
        DataManager.Instance.rotate_Image += 90;
        adjustScreen.HandlerPhoto(DataManager.Instance.rotate_Image);
        InitTheButtonsPosition();
    }


    /// <summary>
    /// Leaves the warning to enter a size: hides every controller child, shows only the parent
    /// holding the height label buttons and tints the four label buttons cyan with dark text.
    /// StepOneReturn shows the children again.
    /// </summary>
    private void SetSizeFromWarning()
    {
        panal_Warning.SetActive(false);

        foreach (Transform child in panal_Controller.transform)
        {
            child.gameObject.SetActive(false);
        }
        height_Right.transform.parent.gameObject.SetActive(true);
        height_Left.GetComponent<Image>().color = new Color(0.36f, 1f, 1f, 0.8f);
        height_Left.GetComponentInChildren<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
        height_Right.GetComponent<Image>().color = new Color(0.36f, 1f, 1f, 0.8f);
        height_Right.GetComponentInChildren<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
        width_Down.GetComponent<Image>().color = new Color(0.36f, 1f, 1f, 0.8f);
        width_Down.GetComponentInChildren<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
        width_Up.GetComponent<Image>().color = new Color(0.36f, 1f, 1f, 0.8f);
        width_Up.GetComponentInChildren<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    /// <summary>
    /// Finishes without a ruler value, keeping whatever scale SceneDataController already holds.
    /// </summary>
    private void FinishWithNoSize()
    {
        panal_Warning.SetActive(false);
        SceneDataController.Instance.canAdjustBackground = false;

        // return_photodata is filled at the end of the upload chain in Handlerpho; while it is
        // null the next scene is not built.
        if (DataManager.Instance.return_photodata == null)
        {
            // A failed upload only gets a message and the user stays on this step.
            if (DataManager.Instance.uploadfail)
            {
                WarningMessage.Show(DataManager.Instance.getLanguageValue("failedupload"), UIRoot.Instance.transform, Vector3.zero, true);
                return;
            }
            // Upload still pending: the tip shows for two seconds and nothing else happens, so the
            // user has to press again.
            image_Loading.SetActive(true);
            image_Loading.transform.GetChild(0).Find("Text").GetComponent<Text>().text = DataManager.Instance.getLanguageValue("tip_uploadImage_err");

            StartCoroutine(HideImageLoading());

            return;
        }
        else
        {
            StartCoroutine(LoadScene());
        }
    }


    /// <summary>
    /// Opens the ruler for the box width. The arrow spans the vv3 to vv2 edge for the default side,
    /// or v3 to v2 otherwise, and the ruler is preset from the current width split into metres and
    /// centimetres: 253 cm gives 2 and 53.
    /// </summary>
    public void SetWidthButtonClick(bool defaultSide)
    {
        // Box editing pauses while the ruler is open; SetScaleToolReturn and SetScaleToolNextStep
        // turn it back on.
        MeshController.Instance.b = false;


        panal_Controller.SetActive(false);
        panal_StepOne.SetActive(false);


        if (defaultSide)
        {
            ResizeArrow(arrow, meshController.g1.transform.TransformPoint(meshController.vv3), meshController.g1.transform.TransformPoint(meshController.vv2));
        }
        else
        {
            ResizeArrow(arrow, meshController.g1.transform.TransformPoint(meshController.v3), meshController.g1.transform.TransformPoint(meshController.v2));
        }

        setRular_Type = 2;
        int _intvalue = showValue_width / 100;
        int _decvalue = showValue_width - _intvalue * 100;
        scrollViewRuler.ChangeValue(_intvalue, _decvalue);

        scrollViewRuler.transform.parent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Same as SetWidthButtonClick for the height, with the arrow along the v3 to vv3 or v2 to vv2
    /// edge and the ruler preset from showValue_height.
    /// </summary>
    private void SetHeightButtonClick(bool defaultSide)
    {
        MeshController.Instance.b = false;
        panal_Controller.SetActive(false);
        panal_StepOne.SetActive(false);

        if (defaultSide)
        {
            ResizeArrow(arrow, meshController.g1.transform.TransformPoint(meshController.v3), meshController.g1.transform.TransformPoint(meshController.vv3));
        }
        else
        {
            ResizeArrow(arrow, meshController.g1.transform.TransformPoint(meshController.v2), meshController.g1.transform.TransformPoint(meshController.vv2));
        }

        setRular_Type = 1;
        int _intvalue = showValue_height / 100;
        int _decvalue = showValue_height - _intvalue * 100;
        scrollViewRuler.ChangeValue(_intvalue, _decvalue);

        scrollViewRuler.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-anchors the four label buttons to the box and refreshes their text. Corners go to world
    /// space through g1, and each label sits at the screen projection of an edge midpoint: height
    /// labels at the v2–vv2 and v3–vv3 midpoints, raised by Offset_Height_Rular, and width labels
    /// at the vv2–vv3 and v2–v3 midpoints.
    /// </summary>
    private void HeightOrWidthHasChanged(int type)
    {
        var a = meshController.v2;
        var b = meshController.vv2;
        var c = meshController.v3;
        var d = meshController.vv3;

        var A = meshController.g1.transform.TransformPoint(a);
        var B = meshController.g1.transform.TransformPoint(b);
        var C = meshController.g1.transform.TransformPoint(c);
        var D = meshController.g1.transform.TransformPoint(d);
        //高度坐标
        var r = (A + B) / 2;
        var l = (C + D) / 2;
        //底部宽度坐标
        var d_length = (D + B) / 2;
        //顶部宽度坐标
        var u_length = (A + C) / 2;

        // WorldToScreenPoint yields pixels, which are assigned directly as the button position.
        height_Right.transform.position = Camera.main.WorldToScreenPoint(r) + new Vector3(0, Offset_Height_Rular, 0);
        height_Left.transform.position = Camera.main.WorldToScreenPoint(l) + new Vector3(0, Offset_Height_Rular, 0);
        width_Up.transform.position = Camera.main.WorldToScreenPoint(d_length);
        width_Down.transform.position = Camera.main.WorldToScreenPoint(u_length);
        // Type 1 refreshes the height, 2 the width, 3 both.
        switch (type)
        {
            case 1:
                // Box height in scene units divided by scale, which is units per metre, gives
                // metres, and times 100 centimetres: high 5.06 at scale 2 gives 253 cm.
                showValue_height = Mathf.RoundToInt(meshController.high * 100 / SceneDataController.Instance.scale);

                height_Right.GetComponentInChildren<Text>().text = string.Concat(showValue_height.ToString(), "cm");
                height_Left.GetComponentInChildren<Text>().text = string.Concat(showValue_height.ToString(), "cm");
                break;
            case 2:
                // Width is the world distance between the v2 and v3 corners, converted the same
                // way.
                showValue_width = Mathf.RoundToInt(Vector3.Distance(A, C) * 100 / SceneDataController.Instance.scale);
                width_Down.GetComponentInChildren<Text>().text = string.Concat(showValue_width.ToString(), "cm");
                width_Up.GetComponentInChildren<Text>().text = string.Concat(showValue_width.ToString(), "cm");
                break;
            case 3:
                showValue_height = Mathf.RoundToInt(meshController.high * 100 / SceneDataController.Instance.scale);
                height_Right.GetComponentInChildren<Text>().text = string.Concat(showValue_height.ToString(), "cm");
                height_Left.GetComponentInChildren<Text>().text = string.Concat(showValue_height.ToString(), "cm");
                showValue_width = Mathf.RoundToInt(Vector3.Distance(A, C) * 100 / SceneDataController.Instance.scale);
                width_Down.GetComponentInChildren<Text>().text = string.Concat(showValue_width.ToString(), "cm");
                width_Up.GetComponentInChildren<Text>().text = string.Concat(showValue_width.ToString(), "cm");
                break;
        }
    }

    //设置比例工具的返回
    private void StepOneReturn()
    {
        // Back to the first step: the five box outlines take the setting color, the controller
        // children hidden by SetSizeFromWarning are shown again, and only the step-first panel
        // stays visible.
        meshController.g1.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.settingcolor);
        meshController.g2.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.settingcolor);
        meshController.g3.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.settingcolor);
        meshController.g4.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.settingcolor);
        meshController.g5.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.settingcolor);

        foreach (Transform child in panal_Controller.transform)
        {
            child.gameObject.SetActive(true);
        }

        panal_StepFirst.SetActive(true);
        panal_Controller.SetActive(false);
        panal_StepOne.SetActive(false);

        //初始化一些东西
        if (toggle_Default.isOn) toggle_Default.isOn = false;
        toggle_Default.isOn = true;

        MeshController.Instance.b = false;

        //修改变换矩阵，重置摄像头的位置和方向
        MeshController.Instance.g1.transform.root.rotation = Quaternion.identity;
        // Together with the rotation reset above, puts the box root and the main camera back at
        // the origin with no rotation.
        MeshController.Instance.g1.transform.root.position = Vector3.zero;
        Camera.main.transform.position = Vector3.zero;
        Camera.main.transform.rotation = Quaternion.identity;
    }


    //选择设置第一步的下一步
    private void StepOneNextStep()
    {
        // Without a ruler value the warning panel offers to set one or finish anyway; with one,
        // the path matches FinishWithNoSize.
        if (isSetRular)
        {
            SceneDataController.Instance.canAdjustBackground = false;
            if (DataManager.Instance.return_photodata == null)
            {
                if (DataManager.Instance.uploadfail)
                {
                    WarningMessage.Show(DataManager.Instance.getLanguageValue("failedupload"), UIRoot.Instance.transform, Vector3.zero, true);
                    return;
                }
                image_Loading.SetActive(true);
                image_Loading.transform.GetChild(0).Find("Text").GetComponent<Text>().text = DataManager.Instance.getLanguageValue("tip_uploadImage_err");

                StartCoroutine(HideImageLoading());

                return;
            }
            StartCoroutine(LoadScene());
        }
        else
        {
            panal_Warning.SetActive(true);
        }


    }



    /// <summary>
    /// Hides the loading image two seconds after the pending-upload tip appears.
    /// </summary>
    IEnumerator HideImageLoading()
    {
        yield return new WaitForSeconds(2);
        image_Loading.SetActive(false);
    }

    /// <summary>
    /// Rotates the photo bytes by the chosen angle and uploads them, then registers the returned
    /// file name as a user photo and stores the reply in return_photodata.
    /// </summary>
    private IEnumerator Handlerpho()
    {
        image_Loading.SetActive(true);
        // Waits one frame so the loading image is drawn before the rotation call, which runs
        // inside this coroutine on the main thread.
        yield return null;

        byte[] data = DataManager.Instance.RotateWithAngle(DataManager.Instance.rotate_Image);
        // Hidden as soon as the rotated bytes are ready, not when the upload replies.
        image_Loading.SetActive(false);
        DataManager.Instance.NEWsupload_upload(data, (obj) =>
         {
             DataManager.Instance.Bcamerasettingmax_addUserPhoto(obj["filename"].ToString(), (Hashtable photoData) =>
             {
                 DataManager.Instance.return_photodata = photoData;
             });
         });
    }


    //设置比例工具的下一步
    private void StepFirstNext()
    {
        // Enters box editing: outlines take the normal color, the first call also hides the rotate
        // buttons and starts the upload, then the drag handles, editing flag and panels are
        // switched on and the labels placed.
        meshController.g1.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.normlecolor);
        meshController.g2.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.normlecolor);
        meshController.g3.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.normlecolor);
        meshController.g4.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.normlecolor);
        meshController.g5.GetComponent<BoxLineRenderer>().ChangeLineColor(meshController.normlecolor);
        if (isfirst)
        {
            isfirst = false;
            turnLeft.gameObject.SetActive(false);
            turnRight.gameObject.SetActive(false);
            StartCoroutine(Handlerpho());
        }

        foreach (var item in panal_Controller.GetComponentsInChildren<ImageDrag>())
        {
            item.ShowSign();
        }

        MeshController.Instance.b = true;
        panal_StepFirst.SetActive(false);
        panal_Controller.SetActive(true);
        foreach (Transform child in panal_Controller.transform)
        {
            child.gameObject.SetActive(true);
        }
        panal_StepOne.SetActive(true);

        // Places and fills all labels for the current box without waiting for a change event.
        HeightOrWidthHasChanged(3);
    }



    /// <summary>
    /// Puts the six navigation buttons back where Start found them.
    /// </summary>
    void RecoverPosition()
    {
        stepFirst_Return.transform.localPosition = stepFirstReturnPosition;
        stepFirst_Next.transform.localPosition = stepFirstNextPosition;

        stepOneButton_Return.transform.localPosition = stepOneReturnPosition;
        stepOneButton_Next.transform.localPosition = stepOneNextPosition;

        SetScaleToolButton_Return.transform.localPosition = scaleToolReturnPosition;
        SetScaleToolButton_Next.transform.localPosition = scaleToolNextPosition;
    }
    /// <summary>
    /// Lays out the three navigation bars and the two rotate buttons for the photo's orientation.
    /// On its side the bars pivot at their top-right corner with anchored x -280 and the rotate
    /// buttons are turned 90 degrees and stacked 176 apart; upright the bars pivot bottom-left at x
    /// 200 and the rotate buttons sit in a row. For 270, 270/90 is 3, odd, so the side layout
    /// applies; 180 gives 2 and the upright one.
    /// </summary>
    void InitTheButtonsPosition()
    {
        float width = 200;
        RectTransform parent1 = stepFirst_Return.transform.parent.GetComponent<RectTransform>();
        RectTransform parent2 = stepOneButton_Return.transform.parent.GetComponent<RectTransform>();
        RectTransform parent3 = SetScaleToolButton_Return.transform.parent.GetComponent<RectTransform>();
        // An odd number of quarter turns (90 or 270, and -90 or -270 with the sign the C# remainder
        // keeps) lays the photo on its side.
        if (DataManager.Instance.rotate_Image / 90 % 2 != 0)
        {
            // 是横的
            width = 280;
            ((RectTransform)turnLeft.transform.parent).rotation = Quaternion.Euler(0, 0, 90);
            ((RectTransform)turnLeft.transform.parent).anchoredPosition = new Vector2(124, 51);
            ((RectTransform)turnRight.transform.parent).rotation = Quaternion.Euler(0, 0, 90);
            ((RectTransform)turnRight.transform.parent).anchoredPosition = new Vector2(124, 51 + 176);
            parent1.pivot = new Vector2(1, 1);
            parent2.pivot = new Vector2(1, 1);
            parent3.pivot = new Vector2(1, 1);
            parent1.anchoredPosition = new Vector2(-width, 20);
            parent2.anchoredPosition = new Vector2(-width, 20);
            parent3.anchoredPosition = new Vector2(-width, 20);
        }
        else
        {
            // 是竖的
            width = 200;
            ((RectTransform)turnLeft.transform.parent).rotation = Quaternion.identity;
            ((RectTransform)turnLeft.transform.parent).anchoredPosition = new Vector2(-217, 20);
            ((RectTransform)turnRight.transform.parent).rotation = Quaternion.identity;
            ((RectTransform)turnRight.transform.parent).anchoredPosition = new Vector2(-217 - 176, 20);
            parent1.pivot = new Vector2(0, 0);
            parent2.pivot = new Vector2(0, 0);
            parent3.pivot = new Vector2(0, 0);
            parent1.anchoredPosition = new Vector2(width, 20);
            parent2.anchoredPosition = new Vector2(width, 20);
            parent3.anchoredPosition = new Vector2(width, 20);
        }

    }
    //设置第一步的返回
    private void StepFirstReturn()
    {
        // Asks before leaving: disables the escape button, puts a ClickToCancle overlay under
        // UIRoot and shows the message box inside it. Each of the three handlers re-enables
        // escape; quitting calls the iOS bridge with ExitUnity, and continuing destroys the
        // overlay together with the box.
        SceneDataController.Instance.escBtn_canuse = false;
        var clickToCancle = Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"));
        clickToCancle.transform.SetParent(UIRoot.Instance.transform, false);
        clickToCancle.OnBackImageClicked += () =>
        {
            SceneDataController.Instance.escBtn_canuse = true;
        };
        var messageBox = MessageNoTitle.Show("tip_exitEditor", "quit", "continueDesign", clickToCancle.transform, () =>
        {
            SceneDataController.Instance.escBtn_canuse = true;
            Bridging.CallIosMethod("ExitUnity", string.Empty);
        }, () =>
         {
             SceneDataController.Instance.escBtn_canuse = true;
             Destroy(clickToCancle.gameObject);
         });
    }

    //设置工具按钮返回
    private void SetScaleToolReturn()
    {

        // Closes the ruler without changing the scale and returns to box editing.
        meshController.b = true;
        panal_Controller.SetActive(true);
        panal_SetScaleTool.SetActive(false);
        panal_StepOne.SetActive(true);
    }

    //设置工具按钮的下一步
    private void SetScaleToolNextStep()
    {
        // Confirms the ruler value, so StepOneNextStep will finish without the warning.
        isSetRular = true;
        meshController.b = true;
        panal_Controller.SetActive(true);
        panal_SetScaleTool.SetActive(false);
        panal_StepOne.SetActive(true);

        // Ruler metres plus centimetres over 100 give metres: 2 and 53 give 2.53.
        float WantedValue = scrollViewRuler.ValueM + scrollViewRuler.ValueCM / 100.0f;
        if (setRular_Type == 1)
        {
            // Scale is scene units per metre: high 5.06 for 2.53 m gives 2, and the labels then
            // read 253 cm.
            SceneDataController.Instance.scale = meshController.high / WantedValue;
        }
        else if (setRular_Type == 2)
        {
            // Uses the distance of the v2 and v3 corners as stored in MeshController, without the
            // g1 transform the labels apply.
            SceneDataController.Instance.scale = Vector3.Distance(meshController.v2, meshController.v3) / WantedValue;
        }
        HeightOrWidthHasChanged(3);
    }

    /// <summary>
    /// Lays the arrow from the screen point of v1 toward that of v2: it sits at v1, its height is
    /// the pixel distance scaled to a 2048-wide reference, and it is turned about z from straight
    /// up to that direction. With Screen.width 1024 the factor is 2, so 100 pixels give 200.
    /// </summary>
    public void ResizeArrow(RectTransform arrow, Vector3 v1, Vector3 v2)
    {
        Vector3 w1 = Camera.main.WorldToScreenPoint(v1);
        arrow.transform.position = w1;
        Vector3 w2 = Camera.main.WorldToScreenPoint(v2);
        float factor = 2048.0f / Screen.width;
        arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Vector3.Distance(w1, w2) * factor));
        float angle = Vector3.Angle(new Vector3(0, 1, 0), w2 - w1);
        // Vector3.Angle is unsigned; the cross product's z with up is positive when the direction
        // turns counterclockwise, so direction (-1,0) gives 90 and +1, a turn to the left.
        int sign_z = Vector3.Cross(new Vector3(0.0f, 1.0f, 0.0f), w2 - w1).z > 0.0f ? 1 : -1;
        arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * sign_z));
    }

    /// <summary>
    /// Saves what the next scene needs: after a half-second pause behind the loading image, the
    /// main camera settings, box height and world positions of corners v1 to v4 go into
    /// SceneDataController, then addUserPhoto is sent with the background size, and its reply id is
    /// stored before scene 2 loads.
    /// </summary>
    IEnumerator LoadScene()
    {
        image_Loading.SetActive(true);
        image_Loading.transform.GetChild(0).Find("Text").GetComponent<Text>().text = DataManager.Instance.getLanguageValue("Wait");
        yield return new WaitForSeconds(0.5f);

        SceneDataController tmpscene = SceneDataController.Instance;
        tmpscene.cameraData = new CameraData()
        {
            fov = Camera.main.fieldOfView,
            far = Camera.main.farClipPlane,
            near = Camera.main.nearClipPlane,
            position = Camera.main.transform.position,
            rotation = Camera.main.transform.rotation,
        };

        tmpscene.high = meshController.high;
        // Cleared first so repeated finishes keep exactly four points.
        tmpscene.pointers.Clear();
        tmpscene.pointers.Add(meshController.g1.transform.TransformPoint(meshController.v1));
        tmpscene.pointers.Add(meshController.g1.transform.TransformPoint(meshController.v2));
        tmpscene.pointers.Add(meshController.g1.transform.TransformPoint(meshController.v3));
        tmpscene.pointers.Add(meshController.g1.transform.TransformPoint(meshController.v4));

        float width = SceneDataController.Instance.background.rect.width;
        float height = SceneDataController.Instance.background.rect.height;

        DataManager.Instance.addUserPhoto((obj) =>
         {
             SceneDataController tmp2 = SceneDataController.Instance;

             tmp2._id = (((Hashtable)obj)["$id"]).ToString();
             Debug.Log("-------------------------addUserPhoto Return -----------------------" + tmp2._id);
             // Loads by build index 2, and only after the photo id has come back.
             SceneManager.LoadScene(2);
         }, width, height);
    }







}
