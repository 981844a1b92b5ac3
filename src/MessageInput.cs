/*
 * Dialog for naming a design, with a text field and a room-type dropdown. Show instantiates the
 * prefab from Resources, runs Init to find children and wire events, and localizes the title and
 * button labels. It then appends four localized room names to the dropdown and restores the last
 * chosen index from ResourceManager. Cancel and close share one path that saves the typed name and
 * index before destroying the dialog. Confirm hands the name and the selected option's text to
 * action_ok. Text edits are forwarded live through action_inputFieldonValueChanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageInput : MonoBehaviour
{
    public Button Button_Cancle, Button_Close, Button_GoOn;
    public Text Text_Title;
    public InputField Text_Contont;
    public Dropdown dropdown;
    private System.Action action_cancle;
    private System.Action<string, string> action_ok;

    private System.Action<string> action_inputFieldonValueChanged;

    void Init()
    {
        Button_Cancle = transform.Find("Button_Cancle").GetComponent<Button>();
        Button_Close = transform.Find("Button_Close").GetComponent<Button>();

        Button_GoOn = transform.Find("Button_GoOn").GetComponent<Button>();

        Text_Title = transform.Find("Text_Title").GetComponent<Text>();
        Text_Contont = transform.Find("InputField").GetComponent<InputField>();
        dropdown = transform.Find("Dropdown").GetComponent<Dropdown>();

        Text_Contont.onValueChanged.AddListener(InputFieldonValueChanged);

        Button_Cancle.onClick.AddListener(OnCancle);
        Button_Close.onClick.AddListener(OnCancle);
        Button_GoOn.onClick.AddListener(OnOk);

        // Sets the first Text found under the InputField, in hierarchy order, to the localized
        // default-name prompt.
        Text_Contont.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("tip_input_product_defauleName");
    }

    private void InputFieldonValueChanged(string arg0)
    {
        if (action_inputFieldonValueChanged != null)
        {
            action_inputFieldonValueChanged(arg0);
        }
    }

    /// <summary>
    /// 显示提示窗口
    /// </summary>
    /// <param name="title"></param>
    /// <param name="contont"></param>
    /// <param name="parent"></param>
    public static MessageInput Show(string title, string contont, string canclecontont, string okcontont, Transform parent, System.Action action_cancle = null, System.Action<string, string> action_ok = null, System.Action<string> inputFieldonValueChanged = null)
    {
        MessageInput m = Instantiate(Resources.Load<MessageInput>("Prefabs/Common/MessageInput"));
        m.transform.SetParent(parent, false);
        m.Init();
        m.Text_Title.text = DataManager.Instance.getLanguageValue(title);
        // An empty contont leaves the field's text as the prefab set it.
        if (contont != string.Empty)
        {
            m.Text_Contont.text = contont;
        }
        m.Button_Cancle.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue(canclecontont);
        m.Button_GoOn.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue(okcontont);

        //客户需求不能每次默认为第一个
        List<string> list = new List<string>();
        list.Add(DataManager.Instance.getLanguageValue("livingrooom"));
        list.Add(DataManager.Instance.getLanguageValue("bedroom"));
        list.Add(DataManager.Instance.getLanguageValue("diningroom"));
        list.Add(DataManager.Instance.getLanguageValue("office"));
        m.dropdown.AddOptions(list);
        // AddOptions appends, so any options already in the prefab come first and shift what this
        // saved index points at; Bridging's ExitUnity resets it to 0.
        m.dropdown.value = ResourceManager.Instance.index_dropdown;
        m.action_cancle = action_cancle;
        m.action_ok = action_ok;
        m.action_inputFieldonValueChanged = inputFieldonValueChanged;
        return m;
    }

    public void OnCancle()
    {
        if (action_cancle != null)
        {
            action_cancle();
        }
        // Cancel also saves the name and room index, so the next Show reopens on the same room
        // type.
        ResourceManager.Instance.saveName = Text_Contont.text;
        ResourceManager.Instance.index_dropdown = dropdown.value;

        Destroy(gameObject);

    }
    void OnOk()
    {
        if (action_ok != null)
        {
            // The second argument is the localized room name shown in the dropdown, not its index.
            action_ok(Text_Contont.text, dropdown.options[dropdown.value].text);
            // The name and index are saved only when a callback was supplied.
            ResourceManager.Instance.saveName = Text_Contont.text;
            ResourceManager.Instance.index_dropdown = dropdown.value;
        }
        // With empty text the dialog stays open after confirm, even though action_ok has already
        // run with the empty name.
        if (Text_Contont.text != string.Empty)
        {
            Destroy(gameObject);
        }
    }
}
