// Stand-in for Unity's Input: keys, mouse buttons and touches fed by the host; no rendering, physics or sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        readonly Vector2 m_Position;
        readonly TouchPhase m_Phase;

        internal Touch(Vector2 position, TouchPhase phase) { m_Position = position; m_Phase = phase; }

        public Vector2 position => m_Position;
        public TouchPhase phase => m_Phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static bool s_PendingMouseUp, s_PendingMouseDown;
        static bool s_MouseUp, s_MouseDown;
        internal static Touch[] s_PendingTouches = new Touch[0];
        static Touch[] s_Touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static Touch GetTouch(int index) => s_Touches[index];

        internal static void BeginFrame()
        {
            s_Keys.Clear();
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseUp = s_PendingMouseUp;
            s_MouseDown = s_PendingMouseDown;
            s_PendingMouseUp = s_PendingMouseDown = false;
            s_Touches = s_PendingTouches;
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            s_MouseUp = s_MouseDown = false;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            s_PendingMouseUp = s_PendingMouseDown = s_MouseUp = s_MouseDown = false;
            s_PendingTouches = s_Touches = new Touch[0];
        }
    }
}
