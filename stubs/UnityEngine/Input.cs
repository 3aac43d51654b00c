// Stand-in for the Unity engine: Input with virtual buttons, raw axes and the mouse, plus the
// host-side setters that a device would drive. Down and up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> sHeld = new HashSet<string>();
        private static readonly HashSet<string> sDown = new HashSet<string>();
        private static readonly HashSet<string> sUp = new HashSet<string>();
        private static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetButtonDown(string button_name) { return sDown.Contains(button_name); }
        public static bool GetButtonUp(string button_name) { return sUp.Contains(button_name); }
        public static float GetAxisRaw(string axis_name) { return sAxes.TryGetValue(axis_name, out var v) ? v : 0.0f; }
        public static bool GetMouseButtonDown(int button) { return sDown.Contains(MouseName(button)); }
        public static bool GetMouseButtonUp(int button) { return sUp.Contains(MouseName(button)); }

        /// <summary>Host side: a virtual button goes down or up.</summary>
        public static void SetButton(string button_name, bool is_pressed)
        {
            if (is_pressed && sHeld.Add(button_name)) sDown.Add(button_name);
            if (!is_pressed && sHeld.Remove(button_name)) sUp.Add(button_name);
        }

        /// <summary>Host side: a raw axis value, -1 to 1.</summary>
        public static void SetAxis(string axis_name, float value) { sAxes[axis_name] = value; }

        /// <summary>Host side: the mouse moves and a mouse button goes down or up.</summary>
        public static void SetMouse(Vector3 position, int button, bool is_pressed)
        {
            mousePosition = position;
            SetButton(MouseName(button), is_pressed);
        }

        internal static void EndFrame()
        {
            sDown.Clear();
            sUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            sHeld.Clear();
            sAxes.Clear();
        }

        private static string MouseName(int button) { return "mouse " + button; }
    }
}
