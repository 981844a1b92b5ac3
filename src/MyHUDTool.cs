/*
 * A helper that is created on first use, lasts across scenes, and spawns error popups under a
 * given canvas.
 */
using UnityEngine;

public class MyHUDTool : MonoBehaviour
{
    private static MyHUDTool _instance;

    public static MyHUDTool Instance
    {
        get
        {
            // The first access creates a GameObject with this component and keeps it across scene
            // loads. Later accesses reuse that object.
            if (_instance == null)
            {
                GameObject go = new GameObject("MyHUDTool");
                _instance = go.AddComponent<MyHUDTool>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }
    private void Awake()
    {

    }

    /// <summary>
    /// 画布 报错信息  消息消失时间（传0则不会消失）
    /// </summary>
    public void ShowErrMsg(Transform canvas, string ErrMsg, float delay)
    {
        // Init runs in the same frame as Instantiate, so the delay is already set when the popup's
        // Start schedules its removal.
        HUDShowErrMsg mshowerrmsg = Instantiate(Resources.Load<HUDShowErrMsg>("ErrMsg"), canvas);
        mshowerrmsg.Init(ErrMsg, delay);
    }
}
