/*
 * Shows a prefab panel with a brightness slider, a reset button and two toggle groups, and
 * forwards changes to callbacks given to Init. Show loads and parents the prefab, and Init must
 * follow to select the starting toggles, set the slider and register listeners. The slider holds
 * ten times the reported value, and each toggle group maps its toggles by index to the
 * floorTexture or light_direction list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RenderSettingController : MonoBehaviour
{
    public Slider slider_brightness;
    public Text text_value;

    public Button button_reset;

    public Toggle[] toggles;
    public Toggle[] toggles2;

    Action<float> _onSliderValueChange;
    Action<string> _onToggleoneValueChange;
    Action<string> _onToggletwoValueChange;
    public List<string> floorTexture = new List<string>();

    public List<string> light_direction = new List<string>();


    public float reset_value = 1f;

    public static RenderSettingController Show(Transform parent)
    {
        // SetParent with false keeps the prefab's local layout under the new parent.
        var setting = Instantiate(Resources.Load<RenderSettingController>("Prefabs/RenderSetting"));
        setting.transform.SetParent(parent, false);
        return setting;
    }

    public void Init(float slider_value, string toggleone_value, string toggletwo_value, Action<float> onSliderValueChange
    , Action<string> onToggleoneValueChange, Action<string> onToggletwoValueChange)
    {

        int floorIndex = 0;
        int lightIndex = 0;
        // A value missing from the list leaves index 0, selecting the first toggle.
        if (floorTexture.Contains(toggleone_value))
        {
            floorIndex = floorTexture.IndexOf(toggleone_value);
        }

        if (light_direction.Contains(toggletwo_value))
        {
            lightIndex = light_direction.IndexOf(toggletwo_value);
        }

        // The listener is added before the value is set so the label follows it, while the stored
        // callback is still unassigned and nothing is reported back; 0.8 becomes slider value 8.
        slider_brightness.onValueChanged.AddListener(SliderValueChange);

        slider_brightness.value = slider_value * 10;

        toggles[floorIndex].isOn = true;
        toggles2[lightIndex].isOn = true;

        _onSliderValueChange = onSliderValueChange;
        _onToggleoneValueChange = onToggleoneValueChange;
        _onToggletwoValueChange = onToggletwoValueChange;

        // Toggle listeners are attached after the starting selection, so that selection raises no
        // callbacks.
        foreach (var item in toggles)
        {
            item.onValueChanged.AddListener(ToggleoneOnValueChange);
        }

        foreach (var item in toggles2)
        {
            item.onValueChanged.AddListener(ToggletwoOnValueChange);
        }
    }

    void ToggleoneOnValueChange(bool arg0)
    {
        if (arg0)
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                // Only turning a toggle on is handled; the first toggle that is on sends the
                // string at the same index, so toggles[2] sends floorTexture[2].
                if (toggles[i].isOn && _onToggleoneValueChange != null)
                {
                    _onToggleoneValueChange(floorTexture[i]);
                    return;
                }
            }

        }
    }

    void ToggletwoOnValueChange(bool arg0)
    {

        if (arg0)
        {
            for (int i = 0; i < toggles2.Length; i++)
            {
                if (toggles2[i].isOn && _onToggletwoValueChange != null)
                {
                    _onToggletwoValueChange(light_direction[i]);
                    return;
                }
            }

        }
    }

    void SliderValueChange(float arg0)
    {
        text_value.text = (arg0 / 10).ToString();
        if (_onSliderValueChange != null)
        {
            _onSliderValueChange(arg0 / 10);
        }
    }
    // Use this for initialization
    void Start()
    {
        button_reset.onClick.AddListener(() =>
        {
            // This goes through the slider's change event, so the label and callback update too.
            slider_brightness.value = reset_value * 10;
        }
        );
    }
}
