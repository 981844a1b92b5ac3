// Stand-in for UnityEngine.TouchScreenKeyboard, the phone keyboard that InputField opens (InputField.m_Keyboard).
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }
        TouchScreenKeyboard() { }
        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
        public string text { get; set; }
        public bool active { get; set; }
        // The setter is the stand-in's: the host closes the keyboard with Done or Canceled.
        public Status status { get; set; }
        public bool done { get { return status != Status.Visible; } }
        public bool wasCanceled { get { return status == Status.Canceled; } }
    }
}
