// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle), as far as the module calls it; draws nothing.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUI
    {
        public static Color contentColor { get; set; } = Color.white;
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
