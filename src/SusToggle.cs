/*
 * Drives a collapsible toolbar of scene tools: clear-all, render settings, product list, free-look
 * and normal-view buttons, plus a toggle that switches ProductsController.use_Adsorb. The main
 * toggle slides the button panel between two positions with a coroutine and shows or hides the
 * undo and redo buttons on RevocationCantroller. The other toggle swaps its own graphics and plays
 * a short fade-and-slide warning image, with a pop-up window on its first use. Toggle listeners
 * are tied to OnEnable and OnDisable, and the object hides itself in response to product
 * selection, a UIRoot event, and opening the list or the render window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SusToggle : MonoBehaviour
{
    /// <summary>
    /// Panel positions for the open and closed toolbar, and the start and end points for the
    /// animated warning image.
    /// </summary>
    public Vector3 p_Open, p_Close, warning_start_position, warning_end_position;
    public Toggle xifuToggle;
    public Button rendersetting;
    public Button clearAll;
    public Button showProductsList;
    public Button freebutton;
    public Button normalbutton;
    public Toggle totalToggle;
    public Image icon_TotalToggle;
    public RectTransform panal_buttons;
    public LittleWindowsController littleWindowsController;
    public Image xifu_Close;
    public Image xifu_Open;
    /// <summary>
    /// Running coroutine handles, kept so a new animation can stop the previous one before
    /// starting.
    /// </summary>
    IEnumerator openOrCloseButtons;
    IEnumerator xifuWarning;
    public Color close_warning_image;
    public Color close_warning_text;
    private static Action<float> brightnessChanged;
    private static Action<string> floorChanged;
    private static Action<string> lightDirectionChanged;
    public bool showIcon = true;
    /// <summary>
    /// Per instance and never reset, so the pop-up warning window appears only on the first toggle
    /// change of this component's life.
    /// </summary>
    bool firstTimeToClick = true;
    void Start()
    {
        ProductsController.Instance.callback_currentProduct += HideIcon;
        clearAll.onClick.AddListener(() =>
        {
            EmptyEvery();
        });

        rendersetting.onClick.AddListener(() =>
        {
            ShowRenderSetting();
        });

        // Captured before any warning runs, because ShowXifuWarning fades these colors and later
        // runs reset to the values stored here. The true argument also finds a Text under an
        // inactive object.
        close_warning_image = xifu_Close.color;
        close_warning_text = xifu_Close.GetComponentInChildren<Text>(true).color;

        // Both warning images animate from xifu_Open's starting spot to xifu_Close's starting
        // spot.
        warning_start_position = xifu_Open.transform.localPosition;
        warning_end_position = xifu_Close.transform.localPosition;

        UIRoot.Instance.xuanfuAnNiu_Show += HideIconWithBool;

        showProductsList.onClick.AddListener(() =>
        {
            ShowTheList();
        });

        freebutton.onClick.AddListener(() =>
        {
            FreeLook();
        });

        normalbutton.onClick.AddListener(() =>
        {
            EndLook();
        });

    }

    void EndLook()
    {
        FreeLookController.Instance.ReturnToNormal();
    }

    void FreeLook()
    {
        //FreeLookController控制器激活
        FreeLookController.Instance.gameObject.SetActive(true);
        FreeLookController.Instance.BeginFreeLook(this);
    }

    void ShowRenderSetting()
    {
        //1、记录铺设产品的原始亮度和亮度比例
        foreach (var item in ProductsController.Instance.products)
        {
            ProductItemData productItemData = item.GetComponent<ProductsInfo>().productItemData;
            productItemData.curBrightness = productItemData.Brightness;
            productItemData.curbrightnessScale = ProductsController.Instance.AllBrightness;
        }
        //2、打开窗口
        //Proper控制器脚本显示
        PropertyControllerClick controller = PropertyControllerClick.Show(UIRoot.Instance.Center);
        //渲染设置功能脚本显示
        RenderSettingController rscontroller = RenderSettingController.Show(UIRoot.Instance.Center);

        // When the property window reports back, the render window is destroyed and this toolbar,
        // hidden at the end of this method, becomes visible again.
        controller.AddCallback(() =>
        {
            Destroy(rscontroller.gameObject);
            gameObject.SetActive(true);
        });

        // The toggles and slider write straight into the scene and product controllers on every
        // change, with no separate apply step.
        rscontroller.Init(
                    slider_value: ProductsController.Instance.AllBrightness,
                    toggleone_value: SceneDataController.Instance.floorTexture,
                    toggletwo_value: SceneDataController.Instance.light_direction,
                    onSliderValueChange: (float allbrightness) =>
                    {
                        ProductsController.Instance.AllBrightness = allbrightness;
                    },
                    onToggleoneValueChange: (string floortype) =>
                    {
                        SceneDataController.Instance.floorTexture = floortype;

                    },
                    onToggletwoValueChange: (string lightderict) =>
                    {
                        SceneDataController.Instance.light_direction = lightderict;
                    }
        );

        gameObject.SetActive(false);

    }

    void ShowTheList()
    {
        ProductList.Create(transform.root);

        // Drops any stored first product whenever the list is opened.
        if (ModelPool.Instance.theFirstProduct)
        {
            ModelPool.Instance.theFirstProduct = null;
        }
        gameObject.SetActive(false);
    }

    void EmptyEvery()
    {
        littleWindowsController.gameObject.SetActive(true);
        littleWindowsController.ShowClearAll();
    }


    /// <summary>
    /// Opening hides the undo and redo buttons and closing shows them, before the slide starts.
    /// Each frame moves 30% of the remaining gap: a 100-unit gap shrinks to 70, then 49, and so on,
    /// and falls under 0.1 after 20 frames, so the speed depends on frame rate.
    /// </summary>
    IEnumerator OpenOrCloseButtons(bool openOrClose)
    {
        Vector3 target;
        if (openOrClose)
        {

            icon_TotalToggle.color = Color.white;
            target = p_Open;
            //撤销控制器的两个按钮的隐藏
            RevocationCantroller.Instance.revocationButton.gameObject.SetActive(false);
            RevocationCantroller.Instance.recoverButton.gameObject.SetActive(false);
        }
        else
        {
            icon_TotalToggle.color = Color.black;
            target = p_Close;
            //撤销控制器的两个按钮的显示
            RevocationCantroller.Instance.revocationButton.gameObject.SetActive(true);
            RevocationCantroller.Instance.recoverButton.gameObject.SetActive(true);
        }

        while (Vector3.Distance(panal_buttons.localPosition, target) > 0.1f)
        {
            panal_buttons.localPosition = Vector3.Lerp(panal_buttons.localPosition, target, 0.3f);
            yield return null;
        }
        // Snaps the last sub-0.1 gap so the panel ends exactly on target.
        panal_buttons.localPosition = target;
    }

    public void TotalToggleClicked(bool arg0)
    {

        // Stops a slide still in progress so two coroutines never pull the panel toward opposite
        // targets.
        if (openOrCloseButtons != null)
        {
            StopCoroutine(openOrCloseButtons);
        }
        openOrCloseButtons = OpenOrCloseButtons(arg0);
        StartCoroutine(openOrCloseButtons);
    }

    private void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so each enable cycle registers them
        // once.
        totalToggle.onValueChanged.AddListener(TotalToggleClicked);
        xifuToggle.onValueChanged.AddListener(XifuController);
        //撤销控制器的显示
        if (RevocationCantroller.Instance)
        {
            RevocationCantroller.Instance.revocationButton.gameObject.SetActive(true);
            RevocationCantroller.Instance.recoverButton.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        // Listeners are removed before isOn is reset below, so that reset fires no
        // TotalToggleClicked and starts no coroutine on an inactive object.
        totalToggle.onValueChanged.RemoveListener(TotalToggleClicked);
        xifuToggle.onValueChanged.RemoveListener(XifuController);
        panal_buttons.localPosition = p_Close;
        totalToggle.isOn = false;
        icon_TotalToggle.color = Color.black;

        // Hides any half-faded warning images so they do not stay frozen on screen.
        if (xifuWarning != null)
        {
            StopCoroutine(xifuWarning);
            xifu_Close.gameObject.SetActive(false);
            xifu_Open.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// A selected product (non-null) hides the toolbar. No selection shows it, unless the menu
    /// panel is inactive, in which case it is hidden again.
    /// </summary>
    void HideIcon(Transform obj)
    {
        //部分按钮显示隐藏的修改
        bool can_hide = obj == null ? false : true;
        gameObject.SetActive(!can_hide);
        {
            if (!ProductsController.Instance.panel_Menu.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    void HideIconWithBool(bool obj)
    {
        gameObject.SetActive(obj);
    }

    void XifuController(bool arg0)
    {
        // The first change shows the pop-up window instead of the animated warning. Later changes
        // restart the animation on a clean state.
        if (firstTimeToClick)
        {
            littleWindowsController.gameObject.SetActive(true);
            littleWindowsController.ShowCloseXiFuWarning();

            firstTimeToClick = false;
        }
        else
        {
            if (xifuWarning != null)
            {
                StopCoroutine(xifuWarning);
                xifu_Close.gameObject.SetActive(false);
                xifu_Open.gameObject.SetActive(false);
            }
            // Turning the toggle on plays the xifu_Close image and turning it off plays xifu_Open.
            if (arg0)
            {
                xifuWarning = ShowXifuWarning(xifu_Close);
            }
            else
            {
                xifuWarning = ShowXifuWarning(xifu_Open);
            }

            StartCoroutine(xifuWarning);
        }


        // On turns adsorb off and shows the toggle's check graphic. Off does the reverse.
        if (arg0)
        {
            xifuToggle.targetGraphic.enabled = false;
            xifuToggle.graphic.enabled = true;
            ProductsController.Instance.use_Adsorb = false;
        }
        else
        {
            ProductsController.Instance.use_Adsorb = true;
            xifuToggle.targetGraphic.enabled = true;
            xifuToggle.graphic.enabled = false;
        }
    }

    /// <summary>
    /// Resets the image to the colors and position captured in Start, holds it for one second, then
    /// moves it toward the end point and fades the image to transparent black and the text to
    /// transparent white by 20% of the remainder per frame. A 50-unit gap drops below 1 after 18
    /// frames, and then the image snaps to the end point and is deactivated.
    /// </summary>
    IEnumerator ShowXifuWarning(Image image_Warning)
    {
        image_Warning.gameObject.SetActive(true);

        image_Warning.color = close_warning_image;
        image_Warning.GetComponentInChildren<Text>().color = close_warning_text;
        image_Warning.transform.localPosition = warning_start_position;

        yield return new WaitForSeconds(1);

        while (Vector3.Distance(image_Warning.transform.localPosition, warning_end_position) > 1)
        {
            image_Warning.transform.localPosition = Vector3.Lerp(image_Warning.transform.localPosition, warning_end_position, 0.2f);
            image_Warning.color = Color.Lerp(image_Warning.color, new Color(0, 0, 0, 0), 0.2f);
            image_Warning.GetComponentInChildren<Text>().color = Color.Lerp(image_Warning.GetComponentInChildren<Text>().color, new Color(1, 1, 1, 0), 0.2f);
            yield return null;
        }
        image_Warning.transform.localPosition = warning_end_position;
        image_Warning.gameObject.SetActive(false);

    }
}
