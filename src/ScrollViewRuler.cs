/*
 * Pairs two MScrollRect columns into a height picker that shows metres and centimetres when type
 * is 0, or feet and inches when type is 1. All four values are kept in step by converting through
 * total centimetres at 2.54 per inch, truncating each part. When a column snaps, OnValueChange
 * updates the other unit pair and sends the centimetre total to OnRulerValueChange. CheckRuler
 * then narrows the second column's range, and any column flagged NeedChange is rebuilt. The two
 * buttons switch units by resetting the column types and maximums.
 */
using System;
using UnityEngine;

public class ScrollViewRuler : MonoBehaviour
{
    public int ValueM = 0;
    public int ValueCM = 0;
    public int ValueINFT = 0;
    public int ValueINCH = 0;
    public UnityEngine.UI.Button ButtonCM;
    public UnityEngine.UI.Button ButtonINCH;
    public MScrollRect FirstScrollRect;
    public MScrollRect SecondScrollRect;
    /// <summary>
    /// 0 selects metric columns and 1 imperial; starts at 0.
    /// </summary>
    private int type;

    public  Action<float> OnRulerValueChange;


    /// <summary>
    /// When dragging Lv1 0M, the Lv2 scrolling range needs to be restricted.
    /// </summary>
    private int[] limit_cm_when_m_change = {30, 0};

    /// <summary>
    /// Index 0 is the inch minimum when feet is 0 and the inch maximum otherwise. Index 1 is the
    /// usual minimum, and index 2 is the inch maximum when feet reaches its maximum.
    /// </summary>
    private int[] limit_ft_when_m_change = {11, 0, 7};

    /// <summary>
    /// Values set here reach the columns before Start, which sets them again and wires the
    /// callbacks. SetParent with false keeps the prefab's local layout.
    /// </summary>
    public static ScrollViewRuler Show(Transform parent, int _ValueM, int _ValueCM)
    {
        var scrollViewRuler = Resources.Load<ScrollViewRuler>("Prefabs/ScrollViewRuler/ScrollViewRuler");
        var nScrollRuler = GameObject.Instantiate(scrollViewRuler);
        nScrollRuler.ValueM = _ValueM;
        nScrollRuler.ValueCM = _ValueCM;
        nScrollRuler.FirstScrollRect.SetValue(_ValueM);
        nScrollRuler.SecondScrollRect.SetValue(_ValueCM);
        nScrollRuler.transform.SetParent(parent, false);
        return nScrollRuler;
    }

    // Use this for initialization
    void Start()
    {
        FirstScrollRect.SetValue(ValueM);
        SecondScrollRect.SetValue(ValueCM);

        // For 1 m 80 cm this gives 180 / 2.54 ≈ 70.87, so 5
        // ft 10 in, with both parts truncated.
        float centimetres = ValueM * 100 + ValueCM;
        float inches = centimetres / 2.54f;
        ValueINFT = (int)(inches / 12);
        ValueINCH = (int)(inches - (ValueINFT * 12));

        ButtonCM.onClick.AddListener(ChangeValueCM);
        ButtonINCH.onClick.AddListener(ChangeValueINCH);
        // One handler serves both columns and tells them apart by scrollRectType. Ranges are
        // applied before RInit so the first layout already honours them.
        FirstScrollRect.OnValueChange = OnValueChange;
        SecondScrollRect.OnValueChange = OnValueChange;
        CheckRuler();
        FirstScrollRect.RInit();
        SecondScrollRect.RInit();
    }

    /// <summary>
    /// Takes a metric height, recomputes feet and inches, and shows whichever pair type selects.
    /// </summary>
    public void ChangeValue(int _ValueM, int _ValueCM)
    {
        ValueM = _ValueM;
        ValueCM = _ValueCM;

        float centimetres = ValueM * 100 + ValueCM;
        float inches = centimetres / 2.54f;
        ValueINFT = (int)(inches / 12);
        ValueINCH = (int)(inches - (ValueINFT * 12));
        // The columns show the unit pair that is chosen.
        FirstScrollRect.SetValue(type == 0 ? ValueM : ValueINFT);
        SecondScrollRect.SetValue(type == 0 ? ValueCM : ValueINCH);

        CheckRuler();
        FirstScrollRect.RInit();
        SecondScrollRect.RInit();
    }

    void ChangeValueCM()
    {
        if (type != 0)
        {
            type = 0;
            FirstScrollRect.scrollRectType = ScrollRectType.Main_M;
            SecondScrollRect.scrollRectType = ScrollRectType.Assistant_CM;
            // MinValue is left as is. The RInit calls reach CheckRuler through OnValueChange,
            // which corrects the second column's range and rebuilds it if needed.
            FirstScrollRect.MaxValue = 12;
            SecondScrollRect.MaxValue = (99);
            FirstScrollRect.SetValue(ValueM);
            SecondScrollRect.SetValue(ValueCM);
            FirstScrollRect.RInit();
            SecondScrollRect.RInit();
        }
    }

    void ChangeValueINCH()
    {
        if (type != 1)
        {
            type = 1;
            FirstScrollRect.scrollRectType = ScrollRectType.Main_INFT;
            SecondScrollRect.scrollRectType = ScrollRectType.Assistant_INCH;
            // Feet run to 42, the column maximum that CheckRuler compares against.
            FirstScrollRect.MaxValue = 42;
            SecondScrollRect.MaxValue = 11;
            FirstScrollRect.SetValue(ValueINFT);
            SecondScrollRect.SetValue(ValueINCH);
            FirstScrollRect.RInit();
            SecondScrollRect.RInit();
        }
    }

    /// <summary>
    /// When dragging Lv1 0M, the Lv2 scrolling range needs to be restricted.
    /// </summary>
    [ContextMenu("Test")]
    public void CheckRuler()
    {
        if (type == 0)
        {
            if (FirstScrollRect.CurrentValue == 0)
            {
                if (SecondScrollRect.MinValue != limit_cm_when_m_change[0])
                {
                    SecondScrollRect.MinValue = limit_cm_when_m_change[0];
                    if (SecondScrollRect.CurrentValue < limit_cm_when_m_change[0])
                    {
                        SecondScrollRect.SetValue(limit_cm_when_m_change[0]);
                        ValueCM = limit_cm_when_m_change[0];
                        // Feet and inches, and the listener, follow the raised value as after a snap.
                        OnValueChange(ValueCM, SecondScrollRect, 1);
                    }

                    SecondScrollRect.NeedChange = true;
                }
            }
            else if (SecondScrollRect.MinValue != limit_cm_when_m_change[1])
            {
                SecondScrollRect.MinValue = limit_cm_when_m_change[1];
                SecondScrollRect.NeedChange = true;
            }
        }
        else if (type == 1)
        {
            if (FirstScrollRect.CurrentValue == 0)
            {
                if (SecondScrollRect.MinValue != limit_ft_when_m_change[0])
                {
                    SecondScrollRect.MinValue = limit_ft_when_m_change[0];
                    if (SecondScrollRect.CurrentValue < limit_ft_when_m_change[0])
                    {
                        SecondScrollRect.SetValue(limit_ft_when_m_change[0]);
                        ValueINCH = limit_ft_when_m_change[0];
                        // Metres and centimetres, and the listener, follow as after a snap.
                        OnValueChange(ValueINCH, SecondScrollRect, 1);
                    }

                    SecondScrollRect.NeedChange = true;
                }
            }
            else if (FirstScrollRect.CurrentValue == FirstScrollRect.MaxValue)
            {
                if (SecondScrollRect.MaxValue != limit_ft_when_m_change[2])
                {
                    SecondScrollRect.MaxValue = limit_ft_when_m_change[2];
                    if (SecondScrollRect.CurrentValue > SecondScrollRect.MaxValue)
                    {
                        SecondScrollRect.SetValue(SecondScrollRect.MaxValue);
                        ValueINCH = limit_ft_when_m_change[2];
                        OnValueChange(ValueINCH, SecondScrollRect, 1);
                    }

                    SecondScrollRect.NeedChange = true;
                }
            }
            else if (SecondScrollRect.MinValue != limit_ft_when_m_change[1] ||
                     SecondScrollRect.MaxValue != limit_ft_when_m_change[0])
            {
                SecondScrollRect.MinValue = limit_ft_when_m_change[1];
                SecondScrollRect.MaxValue = limit_ft_when_m_change[0];
                SecondScrollRect.NeedChange = true;
            }
        }
    }

    /// <summary>
    /// needSwitch is 1 after a snap and 0 from RInit, so a call from RInit only re-runs the range
    /// checks. Each branch truncates the converted pair, so a round trip can drift: 5 ft 10 in is
    /// 70 in, or 177.8 cm, which gives 1 m 77 cm.
    /// </summary>
    private int OnValueChange(int value, MScrollRect mScroll, int needSwitch)
    {
        if (needSwitch > 0)
        {
            // A column type matching no branch leaves centimetres at 0, and 0 is what the listener
            // receives.
            float centimetres = 0;
            float inches = 0;

            if (mScroll.scrollRectType == ScrollRectType.Main_M)
            {
                ValueM = value;
                centimetres = ValueM * 100 + ValueCM;
                inches = centimetres / 2.54f;
                ValueINFT = (int) (inches / 12);
                ValueINCH = (int) (inches - (ValueINFT * 12));
            }

            if (mScroll.scrollRectType == ScrollRectType.Assistant_CM)
            {
                ValueCM = value;
                centimetres = ValueM * 100 + ValueCM;
                inches = centimetres / 2.54f;
                ValueINFT = (int) (inches / 12);
                ValueINCH = (int) (inches - (ValueINFT * 12));
            }
            
            if (mScroll.scrollRectType == ScrollRectType.Main_INFT)
            {
                ValueINFT = value;
                inches = ValueINFT * 12 + ValueINCH;
                centimetres = inches * 2.54f;
                ValueM = (int) (centimetres / 100);
                ValueCM = (int) (centimetres - (ValueM * 100));
            }

            if (mScroll.scrollRectType == ScrollRectType.Assistant_INCH)
            {
                ValueINCH = value;
                inches = ValueINFT * 12 + ValueINCH;
                centimetres = inches * 2.54f;
                ValueM = (int) (centimetres / 100);
                ValueCM = (int) (centimetres - (ValueM * 100));
            }

            Debug.Log("ValueM:" + ValueM + " ValueCM:" + ValueCM + " ValueINFT:" + ValueINFT + " ValueINCH:" + ValueINCH);
            // Every branch leaves centimetres as the total, so listeners always receive
            // centimetres.
            if (OnRulerValueChange != null)
                OnRulerValueChange(centimetres);
        }

        // RInit clears NeedChange before it calls back here with flag 0, so the nested call does
        // not rebuild the same column again.
        CheckRuler();

        if (FirstScrollRect.NeedChange)
        {
            FirstScrollRect.RInit();
            FirstScrollRect.SetValue(FirstScrollRect.CurrentValue);
        }

        if (SecondScrollRect.NeedChange)
        {
            SecondScrollRect.RInit();
            SecondScrollRect.SetValue(SecondScrollRect.CurrentValue);
        }

        // MScrollRect ignores this return value.
        return 0;
    }
}
