/*
 * Shows a short-lived notice. ShowMessage instantiates the DelayedMessage prefab from Resources
 * under parent, runs Init to find its "text" child, fills it with the localized string for
 * contont, and destroys the object after delaytime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayedMessage : MonoBehaviour
{
    Text text;
    public void Init()
    {
        text = transform.Find("text").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示提示窗口,没有action回调,只有延时隐藏.默认延时动作,提示一个方法是否完成
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="contont"></param>
    /// <param name="delaytime"></param>
    public static void ShowMessage(Transform parent, string contont, float delaytime)
    {
        DelayedMessage dm = Instantiate(Resources.Load<DelayedMessage>("Prefabs/Common/DelayedMessage"));
        dm.transform.SetParent(parent, false);
        dm.Init();
        dm.text.text = DataManager.Instance.getLanguageValue(contont);

        dm.Hide(delaytime);

    }

    void Hide(float delaytime)
    {
        // Invoke looks the method up by name, so renaming OnDes silently stops the timed destroy.
        Invoke("OnDes", delaytime);
    }

    void OnDes()
    {
        Destroy(gameObject);
    }
}
