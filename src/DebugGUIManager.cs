/*
 * Draws the jiekou and shilihua counters every GUI pass as black 25-point labels at three quarters
 * of the screen width, 10 and 50 pixels from the top; other code updates the fields through
 * Instance.
 */
using UnityEngine;

public class DebugGUIManager : MonoBehaviour
{
    public static DebugGUIManager Instance { get; protected set; }
    public long jiekou;
    public long shilihua;

    private void Awake()
    {
        Instance = this;
    }
    private void OnGUI()
    {
        GUI.contentColor = Color.black;
        GUIStyle textstyle = new GUIStyle();
        textstyle.fontSize = 25;
        GUI.Label(new Rect(Screen.width * 0.75f, 10, 100, 150), "请求接口：" + jiekou.ToString(), textstyle);
        GUI.Label(new Rect(Screen.width * 0.75f, 50, 100, 150), "实例化模型：" + shilihua.ToString(), textstyle);
    }
}
