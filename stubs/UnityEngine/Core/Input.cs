// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: sampled each frame from what the host sets in Runtime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public static class Input
    {
        static bool[] mb = new bool[3], pmb = new bool[3];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pkeys = new HashSet<KeyCode>();
        static Touch[] ts = new Touch[0];
        static Vector3 mp, pmp;

        internal static void Sample()
        {
            pmb = mb; mb = (bool[])(Runtime.MouseButtons ?? new bool[3]).Clone();
            pkeys = keys; keys = new HashSet<KeyCode>(Runtime.Keys);
            ts = Runtime.Touches.ToArray();
            pmp = mp; mp = Runtime.MousePosition;
        }

        static bool Held(bool[] a, int b) { return b >= 0 && b < a.Length && a[b]; }
        public static Vector3 mousePosition { get { return mp; } }
        public static bool GetMouseButton(int button) { return Held(mb, button); }
        public static bool GetMouseButtonDown(int button) { return Held(mb, button) && !Held(pmb, button); }
        public static bool GetMouseButtonUp(int button) { return !Held(mb, button) && Held(pmb, button); }
        public static int touchCount { get { return ts.Length; } }
        public static Touch[] touches { get { return (Touch[])ts.Clone(); } }
        public static Touch GetTouch(int index) { return ts[index]; }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// These are fixed values: touch is always supported and no mouse is present, where Unity
        /// reports what the device really has.
        /// </summary>
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return false; } }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !pkeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && pkeys.Contains(key); }
        /// <summary>
        /// An unknown name yields KeyCode.None, so the string overloads return false, whereas Unity
        /// throws for a key name it does not know.
        /// </summary>
        static KeyCode Code(string name)
        {
            switch (name) { case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow; case "enter": return KeyCode.Return; }
            KeyCode k;
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }
        public static bool GetKey(string name) { return GetKey(Code(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Code(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Code(name)); }
        public static bool anyKey { get { return keys.Count > 0 || mb.Any(x => x); } }
        public static bool anyKeyDown { get { return keys.Any(k => !pkeys.Contains(k)) || Enumerable.Range(0, mb.Length).Any(GetMouseButtonDown); } }

        /// <summary>
        /// Keyboard axes jump straight to -1, 0 or 1, unknown names give 0, and the mouse axes move
        /// only while button 0 is held. Unity smooths keyboard axes unless they are read through
        /// GetAxisRaw, throws for an axis that is not set up, and reports all mouse motion.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            bool drag = Held(mb, 0) && Held(pmb, 0);
            switch (axisName)
            {
                case "Mouse X": return drag ? (mp.x - pmp.x) * 0.1f : 0f;
                case "Mouse Y": return drag ? (mp.y - pmp.y) * 0.1f : 0f;
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default: return 0f;
            }
        }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
