/*
 * Dialog with only a close button, backed by a tap-to-dismiss backdrop. Show instantiates the
 * dialog and a ClickToCancle backdrop under the same parent and connects both to OnClose. OnClose
 * runs the optional callback and then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageOnlyClose : MonoBehaviour
{
    public Button button_Close;
    public Text Text_Title;
    public System.Action action_Close;

    public void Init()
    {
        this.button_Close = transform.Find("Button_Close").GetComponent<Button>();
        button_Close.onClick.AddListener(OnClose);
    }

    public void OnClose()
    {
        if (action_Close != null)
        {
            action_Close();
        }
        Destroy(gameObject);
    }

    public static MessageOnlyClose Show(Transform parent, System.Action _action_Close = null)
    {
        MessageOnlyClose m = Instantiate(Resources.Load<MessageOnlyClose>("Prefabs/Common/MessageOnlyClose"));
        m.transform.SetParent(parent, false);
        m.Init();
        m.action_Close = _action_Close;

        WarningWindowClicked wwc = Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"));
        wwc.transform.SetParent(parent,false);
        // Giving the backdrop the dialog's current index places it just before the dialog, so it
        // draws behind the dialog and receives taps outside it.
        wwc.transform.SetSiblingIndex(m.transform.GetSiblingIndex());
        // Tapping the backdrop closes the dialog and removes the backdrop; the close button
        // removes it too.
        wwc.OnBackImageClicked += m.OnClose;
        m.button_Close.onClick.AddListener(() => Destroy(wwc.gameObject));
        
        return m;
    }
}
