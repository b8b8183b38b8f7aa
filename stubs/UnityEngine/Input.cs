// Stands in for the Unity engine: keyboard, mouse and touch input, fed by the host a frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds key and left-button state: the host queues presses and mouse state, Apply makes them
    /// current, and a pressed key is released at the Apply after, while ClearEdges drops the
    /// one-frame down and up flags.
    /// </summary>
    public enum KeyCode
    {
        None,
        Space,
        LeftControl,
        LeftShift,
        Escape
    }

    public enum DeviceOrientation
    {
        Unknown
    }

    public struct Touch
    {
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static List<KeyCode> queued = new List<KeyCode>(), releasing = new List<KeyCode>();
        static bool button, buttonDown, buttonUp, nextButton;
        static Vector3 nextMouse;

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        /// <summary>
        /// No touch is ever reported here; Unity gives the count of current touches.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
        public static Touch GetTouch(int i) { return touches[i]; }

        /// <summary>Host side: the key goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key)
        {
            queued.Add(key);
        }

        /// <summary>Host side: the mouse position and left button from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            nextMouse = position;
            nextButton = pressed;
        }

        internal static void Apply()
        {
            foreach (KeyCode k in releasing)
            {
                held.Remove(k);
                up.Add(k);
            }
            releasing = queued;
            queued = new List<KeyCode>();
            foreach (KeyCode k in releasing)
            {
                held.Add(k);
                down.Add(k);
            }
            mousePosition = nextMouse;
            buttonDown = nextButton && !button;
            buttonUp = button && !nextButton;
            button = nextButton;
        }

        internal static void ClearEdges()
        {
            down.Clear();
            up.Clear();
            buttonDown = buttonUp = false;
        }

        internal static void Clear()
        {
            ClearEdges();
            held.Clear();
            queued.Clear();
            releasing.Clear();
            button = nextButton = false;
        }
    }
}
