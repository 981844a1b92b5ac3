/*
 * Turns a Button into a toggle that acts as one member of a radio-style group. In Awake each
 * instance registers in the static toggles table under its parent Transform and group number.
 * SetAllStatus walks that list to show this toggle's On state and switch every other member off. A
 * click flips On or forces it on depending on mToggleType, calls onClick with the new state, then
 * refreshes the group. SetStatus only swaps which of the selected, unselected and disabled objects
 * are active, and the Disable setter reapplies it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MToggle : MonoBehaviour
{
    public enum MToggleType
    {
        MustChooseOne,//强制选择一项
        CanDontChoose,//可以全部都不选中
    }
    public MToggleType mToggleType = MToggleType.CanDontChoose;
    /// <summary>
    /// 数据
    /// </summary>
    public object data;
    /// <summary>
    /// 组id
    /// </summary>
    public int group;
    /// <summary>
    /// 级别 由0开始即为第一级以此类推
    /// </summary>
    public int level;
    /// <summary>
    /// 父级mtoggle
    /// </summary>
    public MToggle parentToggle;
    /// <summary>
    /// 默认是否选中
    /// </summary>
    public bool On;
    /// <summary>
    /// 选择后当前toggle状态是否可以点击 否则强制被选中一项
    /// </summary>
    public bool OnCanClick;
    /// <summary>
    /// 选中后的背景的gameobject 可多个
    /// </summary>
    public GameObject[] selectObject;
    /// <summary>
    /// 未选中后的背景gameobject 可多个
    /// </summary>
    public GameObject[] dSelectObject;
    /// <summary>
    /// Set through the Disable property, which reapplies the current On state so the disabled
    /// objects show at once.
    /// </summary>
    bool disable;

    /// <summary>
    /// 禁用后的背景object 可多个
    /// </summary>
    public GameObject[] disableObject;
    /// <summary>
    /// 键值对 键值与每个mtoggele的parent必须相同 才能使这些MToggle同用一个组
    /// </summary>
    public static Dictionary<Transform, Dictionary<int, List<MToggle>>> toggles = new Dictionary<Transform, Dictionary<int, List<MToggle>>>();

    Button button;//点击组件
    /// <summary>
    /// OnClick ignores the bool this callback returns.
    /// </summary>
    public System.Func<MToggle, bool, bool> onClick;//回调方法
    public bool Disable { get { return disable; } set { disable = value; SetStatus(On); } }
    void Awake()
    {
        button = GetComponent<Button>();
        // Parent and group are read only here, so changing either later leaves the toggle in the
        // list it first joined.
        if (!toggles.ContainsKey(transform.parent))
        {
            var toggle = new Dictionary<int, List<MToggle>>();

            toggle.Add(group, new List<MToggle>() { this });
            toggles.Add(transform.parent, toggle);
        }
        else if (!toggles[transform.parent].ContainsKey(group))
        {
            toggles[transform.parent].Add(group, new List<MToggle>() { this });
        }
        else
        {
            toggles[transform.parent][group].Add(this);
        }

        button.onClick.AddListener(OnClick);

    }

    void Start()
    {
        // Only a toggle that starts on refreshes its group, switching the others off.
        if (On)
        {
            SetAllStatus();
        }
    }

    /// <summary>
    /// 关闭当前mtoggle
    /// </summary>
    public void Close()
    {
        On = false;
        SetAllStatus();
    }

    void OnClick()
    {
        if (disable)
        {
            return;
        }
        // In MustChooseOne mode a click never turns the toggle off; clicking one already on does
        // nothing unless OnCanClick is set, and even then it stays on.
        if (mToggleType == MToggleType.CanDontChoose)
        {
            On = !On;
        }
        else
        {
            if (On)
            {
                if (!OnCanClick)
                    return;
            }
            On = true;
        }


        // The callback sees the new On value before the group's visuals are refreshed.
        if (onClick != null)
            onClick(this, On);
        SetAllStatus();

    }

    public void SetAllStatus()
    {
        foreach (var item in toggles[transform.parent][group])
        {
            if (item == this)
                item.SetStatus(On);
            else
                item.SetStatus(false);
        }
    }

    public void SetStatus(bool _status)
    {
        foreach (var item in selectObject)
        {
            // While disabled, both selected and unselected objects are hidden and only
            // disableObject shows, but On still records _status.
            item.SetActive(_status && !disable);
        }
        foreach (var item in dSelectObject)
        {
            item.SetActive(!_status && !disable);
        }

        foreach (var item in disableObject)
        {
            item.SetActive(disable);
        }
        On = _status;
    }

    public void SetValue(string value)
    {
        var t = GetComponentsInChildren<Text>(true);

        for (int i = 0; i < t.Length; i++)
        {
            SetTextWithEllipsis(t[i], value);
        }
    }

    public void SetTextWithEllipsis(Text textComponent, string value)
    {
        TextGenerator generator = new TextGenerator();
        var rect = textComponent.GetComponent<RectTransform>();

        // The fit is measured in a fixed 300-wide box with the rect's own height.
        TextGenerationSettings tempSettings = textComponent.GetGenerationSettings(new Vector2(300, rect.rect.size.y));
        generator.Populate(value, tempSettings);

        int charactersThatFit = generator.characterCountVisible;
        string updatedMessage = value;

        // Example: a 50-character value with 20 fitting becomes its first 17 characters plus the
        // ellipsis.
        if (value.Length > charactersThatFit)
        {
            // Three fitting characters are dropped to make room for the ellipsis; if fewer than 3
            // fit, only the ellipsis is left.
            updatedMessage = value.Substring(0, Mathf.Max(0, charactersThatFit - 3));
            updatedMessage += "…";
        }
        textComponent.text = updatedMessage;
    }
}
