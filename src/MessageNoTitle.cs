/*
 * Two-button dialog without a title. Show instantiates the MessageNoTitle prefab under parent and
 * runs Init to find the buttons and content text and hook their clicks. It localizes the content
 * and both button labels through DataManager, stores the optional callbacks, and returns the
 * instance so callers can adjust it. Each button runs its callback if one is set, then destroys
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageNoTitle : MonoBehaviour
{
    public Button Button_Cancle, Button_GoOn;
    public Text Text_Contont;
    public System.Action action_cancle, action_ok;
    /// <summary>
    /// AddListener adds to any existing listeners, so calling Init twice on one instance makes
    /// every click fire its handler twice.
    /// </summary>
    public void Init()
    {
        this.Button_Cancle = transform.Find("Button_Cancle").GetComponent<Button>();
        this.Button_GoOn = transform.Find("Button_GoOn").GetComponent<Button>();
        this.Text_Contont = transform.Find("Text_Contont").GetComponent<Text>();
        Button_Cancle.onClick.AddListener(OnCancle);
        Button_GoOn.onClick.AddListener(OnOk);
    }

    /// <summary>
    /// 显示提示窗口
    /// </summary>
    /// <param name="contont"></param>
    /// <param name="parent"></param>
    public static MessageNoTitle Show(string contont, string canclecontont, string okcontont, Transform parent, System.Action action_cancle = null, System.Action action_ok = null)
    {
        MessageNoTitle m = Instantiate(Resources.Load<MessageNoTitle>("Prefabs/Common/MessageNoTitle"));
        m.transform.SetParent(parent, false);
        m.Init();
        m.Text_Contont.text = DataManager.Instance.getLanguageValue(contont);

        m.Button_Cancle.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue(canclecontont);
        m.Button_GoOn.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue(okcontont);

        m.action_cancle = action_cancle;
        m.action_ok = action_ok;
        return m;
    }

    void OnCancle()
    {
        if (action_cancle != null)
        {
            action_cancle();
        }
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
