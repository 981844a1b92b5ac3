/*
 * Drives a height slider that shows a 100-unit window inside the wider minValue–maxValue range and
 * moves that window so the value stays reachable. Values enter through SetTextValue,
 * SetSliderValue or InitText. Every change to _Value, including a drag on the Unity Slider,
 * reaches the single OnValueChange callback and the text label. While the handle is pressed (down,
 * set by HighSliderPointDownUp), FixedUpdate scrolls the window one unit per step when the handle
 * nears an edge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HighControllerSlider : MonoBehaviour
{
    public  int maxValue = 500;
    public int minValue;
    public int edgeMargin = 20;
    public  bool showArrows;
    /// <summary>
    /// Setting this fires OnValueChange on every assignment, even when the value is unchanged.
    /// </summary>
    public int _Value
    {
        get { return _value; }
        set
        {
            _value = value;
            if (OnValueChange != null) OnValueChange(_value);

        }
    }
    public int _value;
    public bool down;
    public float _time;
    public Action pointdownAction, pointupAction;
    public Text text_high;

    public Slider slider;
    public Action<int> OnValueChange;
    public Transform Image_Up, Image_Down;




    /// <summary>
    /// Instantiates the slider prefab from Resources under parent, keeping the prefab's local
    /// layout.
    /// </summary>
    public static HighControllerSlider Show(Transform parent)
    {
        var slider = Instantiate(Resources.Load<HighControllerSlider>("Prefabs/Slider_HighController"));
        slider.transform.SetParent(parent, false);
        return slider;

    }

    /// <summary>
    /// 设置滚动条值并调整范围
    /// </summary>
    /// <param name="value"></param>
    public void SetSliderValue(int value)
    {
        if (text_high != null && slider != null)
        {
            // Clamps to the overall range before comparing. The early return skips the window move
            // and the assignment when the slider already shows that value.
            if (value > maxValue)
            {
                value = maxValue;
            }
            else if (value < minValue)
            {
                value = minValue;
            }


            if (value == slider.value)
            {
                return;
            }

            // Example with range 0–500 and window 100–200: value 350 moves the window to 250–350,
            // while value 50 moves it to 50–150. The window edges are clamped to the overall
            // range.
            if (value > slider.maxValue)
            {
                slider.maxValue = value;
                slider.minValue = value - 100;
                if (slider.minValue < minValue)
                {
                    slider.minValue = minValue;

                }
            }
            else if (value < slider.minValue)
            {
                slider.minValue = value;
                slider.maxValue = value + 100;
                if (slider.maxValue > maxValue)
                {
                    slider.maxValue = maxValue;
                }
            }

            // Assigning slider.value fires the Awake listener, which updates _Value and the text.
            slider.value = value;
        }

    }

    /// <summary>
    /// 根据数字设置滚动条值
    /// </summary>
    /// <param name="value"></param>
    public void SetTextValue(int value)
    {
        // Fires OnValueChange before the slider moves, then possibly a second time through the
        // slider listener.
        _Value = value;
        text_high.text = value + "";
        SetSliderValue(value);
    }

    public void InitText(int value)
    {
        if (text_high != null && slider != null)
        {
            text_high.text = value + "";
            // Aligns the window to hundreds, for example 237 gives 200–300. With maxValue 500, the
            // value 510 first gives 500–600 and is then clamped to 400–500.
            int max = (int)(value / 100f) * 100 + 100;
            int min = (int)(value / 100f) * 100;
            if (max > maxValue)
            {
                max = maxValue;
                min = max - 100;
                if (min < minValue)
                {
                    min = minValue;
                }
            }
            if (min < minValue)
            {
                min = minValue;
                max = min + 100;
                if (max > maxValue)
                {
                    max = maxValue;
                }
            }
            slider.maxValue = max;
            slider.minValue = min;
            slider.value = value;
            // Unity's Slider clamps the assigned value into the window, so an out-of-range value
            // is written back to _Value and the text directly.
            if (value > max || value < min)
            {
                _Value = value;
                text_high.text = _Value + "";
            }

        }
    }
    public void SetMaxValue(int max)
    {
        maxValue = max;
    }
    public void SetMinValue(int min)
    {
        minValue = min;
    }
    /// <summary>
    /// Replaces any earlier callback, unlike the pointer listeners below, which accumulate.
    /// </summary>
    public void AddSliderListener(Action<int> action)
    {
        OnValueChange = action;
    }
    public void AddPointDownListener(Action action)
    {
        pointdownAction += action;
    }
    public void AddPointUpListener(Action action)
    {
        pointupAction += action;
    }
    private void Awake()
    {
        // Expects a child named "Slider" holding "Text_value", "Image_Down" and "Image_Up".
        text_high = transform.Find("Slider").Find("Text_value").GetComponent<Text>();
        slider = transform.Find("Slider").GetComponent<Slider>();
        Image_Down = transform.Find("Slider").Find("Image_Down");
        Image_Up = transform.Find("Slider").Find("Image_Up");
        slider.onValueChanged.AddListener((value) =>
        {
            // The float is truncated to int for _Value.
            _Value = (int)value;
            text_high.text = _Value + "";
        });
    }

    private void FixedUpdate()
    {
        if (down)
        {
            int value = (int)slider.value;

            // Example with window 200–300 and edgeMargin 20: a handle at 285 while pressed shifts
            // the window to 201–301 and the value to 286 each fixed step, until the window reaches
            // maxValue.
            if (value > slider.maxValue - edgeMargin && slider.maxValue != maxValue)
            {
                slider.maxValue++;
                slider.minValue++;
                slider.value++;
            }
            else if (value < slider.minValue + edgeMargin && slider.minValue != minValue)
            {
                slider.maxValue--;
                slider.minValue--;
                slider.value--;
            }
        }
    }
}
