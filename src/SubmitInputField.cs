using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubmitInputField : InputField
{
    [Serializable]
    public class KeyboardDoneEvent : UnityEvent
    {
    }

    [SerializeField] private KeyboardDoneEvent m_keyboardDone = new KeyboardDoneEvent();

    public KeyboardDoneEvent onKeyboardDone
    {
        get { return m_keyboardDone; }
        set { m_keyboardDone = value; }
    }

    public Action<string> OnEditorFinish;

    void Update()
    {
        // GetKey is true every frame that Return is held, so the callback can fire many times for
        // one press.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKey(KeyCode.Return) && text != string.Empty)
            {
                // OnEditorFinish must be assigned before this runs. It is invoked without a null
                // check.
                OnEditorFinish(this.text);
            }
        }
        else if (m_Keyboard != null && m_Keyboard.done && !m_Keyboard.wasCanceled)
        {
            OnEditorFinish(this.text);
        }
    }
}
