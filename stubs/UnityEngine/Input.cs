// Part of the stand-in for the Unity engine: Input, Touch, TouchPhase, KeyCode and TouchScreenKeyboard, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The input of the current frame, as the host set it for that frame.</summary>
    public static class Input
    {
        static Vector3 s_mousePosition, s_nextMousePosition;
        static bool s_held, s_wasHeld, s_nextHeld;
        static Touch[] s_touches = new Touch[0], s_nextTouches = new Touch[0];
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        /// <summary>Only the left button (0) is fed by the host.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_held && !s_wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_held && s_wasHeld; }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
        /// <summary>No axis is fed by the host: 0, as a device with no wheel answers.</summary>
        public static float GetAxis(string name) { return 0f; }

        internal static void HostSetMouse(Vector3 position, bool held) { s_nextMousePosition = position; s_nextHeld = held; }
        internal static void HostSetTouches(Touch[] touches) { s_nextTouches = touches; }
        internal static void HostPressKey(KeyCode key) { s_nextKeys.Add(key); }

        /// <summary>Makes what the host set the input of the frame that begins.</summary>
        internal static void HostNextFrame()
        {
            s_mousePosition = s_nextMousePosition;
            s_wasHeld = s_held;
            s_held = s_nextHeld;
            s_touches = s_nextTouches;
            s_nextTouches = new Touch[0];
            s_keys.Clear();
            s_keys.UnionWith(s_nextKeys);
            s_nextKeys.Clear();
        }

        internal static void HostReset()
        {
            s_mousePosition = s_nextMousePosition = Vector3.zero;
            s_held = s_wasHeld = s_nextHeld = false;
            s_touches = new Touch[0];
            s_nextTouches = new Touch[0];
            s_keys.Clear();
            s_nextKeys.Clear();
        }
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public int fingerId { get; private set; }
        public Vector2 position { get; private set; }
        public TouchPhase phase { get; private set; }

        /// <summary>Stand-in only: a touch for UnityHost.SetTouches.</summary>
        public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>Keys by Unity's codes (Escape is Android's back key).</summary>
    public enum KeyCode { Escape = 27, X = 120, Z = 122 }

    /// <summary>The on-screen keyboard's settings.</summary>
    public class TouchScreenKeyboard
    {
        /// <summary>Hides the text field above the keyboard.</summary>
        public static bool hideInput;
    }
}
