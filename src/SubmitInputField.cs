/*
 * Extends InputField so that OnEditorFinish gets the text in two cases. In the Unity editor it
 * fires when Return is pressed with non-empty text; on other platforms it fires when the on-screen
 * keyboard is closed with done rather than cancel.
 */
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

    /// <summary>
    /// OnEditorFinish must be assigned, since it is invoked without a null check.
    /// </summary>
    void Update()
    {
        // GetKeyDown is true only in the frame Return is pressed, so one press fires the callback
        // once.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Return) && text != string.Empty)
            {
                OnEditorFinish(this.text);
            }
        }
        else if (m_Keyboard != null && m_Keyboard.done && !m_Keyboard.wasCanceled)
        {
            OnEditorFinish(this.text);
        }
    }
}
