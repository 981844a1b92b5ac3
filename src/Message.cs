/*
 * Two-button confirmation dialog. Show instantiates the Message prefab from Resources under parent
 * and runs Init to find the buttons and texts and hook their clicks. It then sets the title and
 * content exactly as given, with no language lookup, and stores the optional callbacks. Either
 * button runs its callback if one is set, then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 要打开这个预制体，就调用这个脚本 
/// </summary>
public class Message : MonoBehaviour
{
    Button Button_Cancle, Button_Ok;
    Text Text_Title, Text_Contont;
    private System.Action action_cancle, action_ok;
    void Init()
    {
        // Looked up under this dialog, so with two dialogs open each wires its own buttons.
        Button_Cancle = transform.Find("Button_Cancle").GetComponent<Button>();
        Button_Ok = transform.Find("Button_Ok").GetComponent<Button>();
        Text_Title = transform.Find("Text_Title").GetComponent<Text>();
        Text_Contont = transform.Find("Text_Contont").GetComponent<Text>();
        Button_Cancle.onClick.AddListener(OnCancle);
        Button_Ok.onClick.AddListener(OnOk);
    }

    /// <summary>
    /// 显示提示窗口
    /// </summary>
    /// <param name="title"></param>
    /// <param name="contont"></param>
    /// <param name="parent"></param>
    public static void Show(string title, string contont, Transform parent, System.Action action_cancle = null, System.Action action_ok = null)
    {
        Message m = Instantiate(Resources.Load<Message>("Prefabs/Common/Message"));
        m.transform.SetParent(parent, false);
        // Init has to run before the text assignments below, because the Text fields stay null
        // until it does.
        m.Init();
        m.Text_Title.text = title;
        m.Text_Contont.text = contont;
        m.action_cancle = action_cancle;
        m.action_ok = action_ok;
    }

    void OnCancle()
    {
        if (action_cancle != null)
        {
            action_cancle();
        }
        // Destroy runs only after the callback returns, so if the callback throws, the dialog
        // stays open.
        Destroy(gameObject);

    }
    void OnOk()
    {
        if (action_ok != null)
        {
            action_ok();
        }
        Destroy(gameObject);
    }
}
