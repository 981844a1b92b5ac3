/*
 * Drives a property panel with five sliders (scale, length, width, height, brightness), each with
 * a reset button, plus a toggle that switches between one uniform scale slider and three per-axis
 * sliders. Show instantiates the prefab, and Awake runs Init during instantiation, so all
 * references are resolved by name and the buttons are wired before the caller gets the instance.
 * Callers then attach two kinds of listeners. Float listeners fire on every value change. Int
 * (old, new) listeners are handed to the SliderChangedBase under each slider's handle and are also
 * kept so a reset can report its change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PropertyController : MonoBehaviour {
    /// <summary>
    /// 等比例放大的toggle的面板
    /// </summary>
    public GameObject Panel_Toggle;
    /// <summary>
    /// 放大的面板
    /// </summary>
    public GameObject Panel_Scale;
    /// <summary>
    /// 长度的面板
    /// </summary>
    public GameObject Panel_Length;
    /// <summary>
    /// 宽度的面板
    /// </summary>
    public GameObject Panel_Width;
    /// <summary>
    /// 高度的面板
    /// </summary>
    public GameObject Panel_Heigth;
    /// <summary>
    /// 亮度的面板
    /// </summary>
    public GameObject Panel_Brightness;

    /// <summary>
    /// 等比例放大的toggle
    /// </summary>
    public Toggle ScaleToggle;
    /// <summary>
    /// 放大的slider滑动条
    /// </summary>
    public Slider Slider_Scale;
    /// <summary>
    /// 长度的slider
    /// </summary>
    public Slider Slider_Length;
    /// <summary>
    /// 宽度的slider
    /// </summary>
    public Slider Slider_Width;
    /// <summary>
    /// 高度的slider
    /// </summary>
    public Slider Slider_Heigth;
    /// <summary>
    /// 亮度的slider滑动条
    /// </summary>
    public Slider Slider_Brightness;
    /// <summary>
    /// 放大的按钮
    /// </summary>
    public Button Button_Scale;
    /// <summary>
    /// 长度的按钮
    /// </summary>
    public Button Button_Length;
    /// <summary>
    /// 宽度的按钮
    /// </summary>
    public Button Button_Width;
    /// <summary>
    /// 高度的按钮
    /// </summary>
    public Button Button_Heigth;
    /// <summary>
    /// 亮度的按钮
    /// </summary>
    public Button Button_Brightness;
    /// <summary>
    /// 等比缩放图标根据开关变化
    /// </summary>
    public Image ToggleImage;
    /// <summary>
    /// 等比缩放文字
    /// </summary>
    public Text ToggleText;

    #region reset回调后删除，使用放大改变值重置。
    /// <summary>
    /// Each holds the last (old, new) listener given for its slider, so the matching reset button
    /// can report the jump to the default value through the same callback.
    /// </summary>
    System.Action<int, int> scaleChangedaction_reset;
    System.Action<int, int> lenghtChangedaction_reset;
    System.Action<int, int> widthChangedaction_reset;
    System.Action<int, int> heigthChangedaction_reset;
    System.Action<int, int> brightnessChangedaction_reset;
    #endregion

    /// <summary>
    /// Because Awake runs inside Instantiate, Init has finished before this returns. SetParent with
    /// false keeps the prefab's local layout under the new parent.
    /// </summary>
    public static PropertyController Show(Transform parent)
    {
        PropertyController controller = Instantiate(Resources.Load<PropertyController>("Prefabs/PropertyController"));
        controller.transform.SetParent(parent, false);
        return controller;
    }

    #region 添加放大提示，会显示当前值
    /// <summary>
    /// 添加放大监听
    /// </summary>
    /// <param name="action"></param>
    public void AddScaleListener(UnityAction<float> action)
    {
        // Float listeners also fire on programmatic changes, such as the reset buttons and
        // InitValue, whenever the value actually changes.
        Slider_Scale.onValueChanged.AddListener(action);
    }
    /// <summary>
    /// 添加长度监听
    /// </summary>
    /// <param name="action"></param>
    public void AddLengthListener(UnityAction<float> action)
    {
        Slider_Length.onValueChanged.AddListener(action);
    }
    /// <summary>
    /// 添加宽度监听
    /// </summary>
    /// <param name="action"></param>
    public void AddWidthListener(UnityAction<float> action)
    {
        Slider_Width.onValueChanged.AddListener(action);
    }
    /// <summary>
    /// 添加高度监听
    /// </summary>
    /// <param name="action"></param>
    public void AddHeigthListener(UnityAction<float> action)
    {
        Slider_Heigth.onValueChanged.AddListener(action);
    }
    /// <summary>
    /// 添加亮度监听
    /// </summary>
    /// <param name="action"></param>
    public void AddBrightnessListener(UnityAction<float> action)
    {
        Slider_Brightness.onValueChanged.AddListener(action);
    }
    #endregion

    #region
    /// <summary>
    /// 添加放大改变监听，抬起结束后回调，如果数值变化传出改变前，和改变后的缩放值
    /// </summary>
    /// <param name="action"></param>
    public void AddScaleChangedListener(System.Action<int, int> action)
    {
        // This assigns rather than adds, so each slider has at most one (old, new) listener; a
        // later call replaces it. The search includes inactive children.
        Slider_Scale.transform.Find("Handle Slide Area").GetComponentInChildren<SliderChangedBase>(true).valChangedAction = action;
        scaleChangedaction_reset = action;
    }
    public void AddLenghtChangedListener(System.Action<int, int> action)
    {
        // Same as the scale version, for the length slider.
        Slider_Length.transform.Find("Handle Slide Area").GetComponentInChildren<SliderChangedBase>(true).valChangedAction = action;
        lenghtChangedaction_reset = action;
    }
    public void AddWidthChangedListener(System.Action<int, int> action)
    {
        Slider_Width.transform.Find("Handle Slide Area").GetComponentInChildren<SliderChangedBase>(true).valChangedAction = action;
        widthChangedaction_reset = action;
    }
    public void AddHeigthChangedListener(System.Action<int, int> action)
    {
        Slider_Heigth.transform.Find("Handle Slide Area").GetComponentInChildren<SliderChangedBase>(true).valChangedAction = action;
        heigthChangedaction_reset = action;
    }
    public void AddBrightnessChangedListener(System.Action<int, int> action)
    {
        Slider_Brightness.transform.Find("Handle Slide Area").GetComponentInChildren<SliderChangedBase>(true).valChangedAction = action;
        brightnessChangedaction_reset = action;
    }
    #endregion


    /// <summary>
    /// 添加reset的监听事件
    /// </summary>
    void Init()
    {
        // Panels are looked up by name under the second child, and every field found here
        // overwrites whatever the Inspector assigned.
        Panel_Toggle = transform.GetChild(1).Find("Panel_Toggle").gameObject;
        Panel_Scale = transform.GetChild(1).Find("Panel_Scale").gameObject;
        Panel_Length = transform.GetChild(1).Find("Panel_Length").gameObject;
        Panel_Width = transform.GetChild(1).Find("Panel_Width").gameObject;
        Panel_Heigth = transform.GetChild(1).Find("Panel_Heigth").gameObject;
        Panel_Brightness = transform.GetChild(1).Find("Panel_Brightness").gameObject;

        ScaleToggle = Panel_Toggle.GetComponentInChildren<Toggle>();
        ToggleImage = ScaleToggle.transform.Find("Image_Icon").GetComponent<Image>();
        ToggleText = ScaleToggle.transform.Find("Text").GetComponent<Text>();
        
        Slider_Scale = Panel_Scale.GetComponentInChildren<Slider>();
        Slider_Length = Panel_Length.GetComponentInChildren<Slider>();
        Slider_Width = Panel_Width.GetComponentInChildren<Slider>();
        Slider_Heigth = Panel_Heigth.GetComponentInChildren<Slider>();
        Slider_Brightness = Panel_Brightness.GetComponentInChildren<Slider>();

        Button_Scale = Panel_Scale.GetComponentInChildren<Button>();
        Button_Length = Panel_Length.GetComponentInChildren<Button>();
        Button_Width = Panel_Width.GetComponentInChildren<Button>();
        Button_Heigth = Panel_Heigth.GetComponentInChildren<Button>();
        Button_Brightness = Panel_Brightness.GetComponentInChildren<Button>();

        // The reset reports (old, 100) before moving the slider, so the listener still sees the
        // previous value. The comparison uses the truncated value: at 100.4 nothing is reported,
        // but the slider is still set to 100.
        Button_Scale.onClick.AddListener(delegate {
            if (scaleChangedaction_reset != null && (int)Slider_Scale.value != 100)
            {
                scaleChangedaction_reset((int)Slider_Scale.value, 100);
            }
            Slider_Scale.value = 100;
        });
        // Length, width and height reset the same way, to 100.
        Button_Length.onClick.AddListener(delegate {
            if (lenghtChangedaction_reset != null && (int)Slider_Length.value != 100)
            {
                lenghtChangedaction_reset((int)Slider_Length.value, 100);
            }
            Slider_Length.value = 100; });
        Button_Width.onClick.AddListener(delegate {
            if (widthChangedaction_reset != null && (int)Slider_Width.value != 100)
            {
                widthChangedaction_reset((int)Slider_Width.value, 100);
            }
            Slider_Width.value = 100; });
        Button_Heigth.onClick.AddListener(delegate {
            if (heigthChangedaction_reset != null && (int)Slider_Heigth.value != 100)
            {
                heigthChangedaction_reset((int)Slider_Heigth.value, 100);
            }
            Slider_Heigth.value = 100; });
        // Brightness resets, and reports, against its default 29 instead.
        Button_Brightness.onClick.AddListener(delegate {
            if (brightnessChangedaction_reset != null && (int)Slider_Brightness.value != 29)
            {
                brightnessChangedaction_reset((int)Slider_Brightness.value, 29);
            }
            Slider_Brightness.value = 29; });

        // The explicit call with false applies the initial layout: the uniform scale panel shown,
        // the per-axis panels hidden, and the greyed toggle icon and text.
        ScaleToggle.onValueChanged.AddListener(OnToggleValueChange);
        OnToggleValueChange(false);
    }

    /// <summary>
    /// Hides or shows the whole uniform-scale toggle row.
    /// </summary>
    public void SetPanelToggle(bool enable)
    {
        Panel_Toggle.SetActive(enable);
    }
    /// <summary>
    /// Each assignment is clamped to the slider's range and fires that slider's float listeners if
    /// the value changes.
    /// </summary>
    public void InitValue(int scale,int length,int width,int heigth,int brightness)
    {
        Slider_Scale.value = scale;
        Slider_Length.value = length;
        Slider_Width.value = width;
        Slider_Heigth.value = heigth;
        Slider_Brightness.value = brightness;
    }
    /// <summary>
    /// toggle值发生变化，判断是否属性是否统一缩放
    /// </summary>
    /// <param name="isOn"></param>
    void OnToggleValueChange(bool isOn)
    {
        // On shows the length, width and height panels and hides the uniform scale panel; off does
        // the reverse. The brightness panel is left unchanged.
        Panel_Scale.SetActive(!isOn);
        Panel_Length.SetActive(isOn);
        Panel_Width.SetActive(isOn);
        Panel_Heigth.SetActive(isOn);

        // Sprites are loaded from Resources on each toggle change.
        ToggleImage.sprite = isOn ? Resources.Load<Sprite>("Sprites/2.8/等比缩放-开") : Resources.Load<Sprite>("Sprites/2.8/等比缩放-关");

        //#666666
        Color color;
        // Grey #666666 marks the off state; on turns both the icon and the text white.
        ColorUtility.TryParseHtmlString("#666666", out color);
        ToggleImage.color = isOn ? Color.white : color;
        ToggleText.color = isOn ? Color.white : color; 
    }

    /// <summary>
    /// Init runs here rather than in Start so that references exist before any Add...Listener or
    /// InitValue call from the code that created the panel.
    /// </summary>
    private void Awake()
    {
        Init();
    }
    private void Update()
    {
    }
}
