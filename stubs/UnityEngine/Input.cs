// Stand-in for UnityEngine: Input and Cursor. The host sets the device state (SetKey, SetButton, MapButton,
// SetMouseButton, SetMousePosition, SetAxis, SetScroll); Down/Up flags hold for the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        static readonly HashSet<string> s_Buttons = new HashSet<string>();
        static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        static readonly HashSet<string> s_ButtonsUp = new HashSet<string>();
        static readonly Dictionary<string, KeyCode[]> s_ButtonKeys = new Dictionary<string, KeyCode[]>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        static Input() { MapDefaults(); }

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// A button name with no mapping gives false in this stub, unlike Unity, which throws an
        /// ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) => s_Buttons.Contains(buttonName) || AnyKey(buttonName, s_Keys);
        public static bool GetButtonDown(string buttonName) => s_ButtonsDown.Contains(buttonName) || AnyKey(buttonName, s_KeysDown);
        public static bool GetButtonUp(string buttonName) => s_ButtonsUp.Contains(buttonName) || AnyKey(buttonName, s_KeysUp);

        /// A value set by SetAxis, else Horizontal/Vertical from the arrow and WASD keys and Mouse ScrollWheel from the scroll.
        public static float GetAxis(string axisName)
        {
            if (s_Axes.TryGetValue(axisName, out float v))
                return v;
            // Values here jump straight to -1, 0 or 1, unlike Unity's default Horizontal and
            // Vertical axes, which ramp with sensitivity and gravity. An unknown axis name gives
            // 0, where Unity throws.
            switch (axisName)
            {
                case "Horizontal": return KeyAxis(KeyCode.D, KeyCode.RightArrow) - KeyAxis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return KeyAxis(KeyCode.W, KeyCode.UpArrow) - KeyAxis(KeyCode.S, KeyCode.DownArrow);
                case "Mouse ScrollWheel": return mouseScrollDelta.y * 0.1f;
            }
            return 0f;
        }

        static float KeyAxis(KeyCode a, KeyCode b) => s_Keys.Contains(a) || s_Keys.Contains(b) ? 1f : 0f;

        static bool AnyKey(string button, HashSet<KeyCode> set)
        {
            if (!s_ButtonKeys.TryGetValue(button, out KeyCode[] keys))
                return false;
            foreach (KeyCode k in keys)
                if (set.Contains(k))
                    return true;
            return false;
        }

        // ---- host side ----

        public static void SetKey(KeyCode key, bool down)
        {
            if (down ? s_Keys.Add(key) : s_Keys.Remove(key))
                (down ? s_KeysDown : s_KeysUp).Add(key);
        }

        public static void SetButton(string name, bool down)
        {
            if (down ? s_Buttons.Add(name) : s_Buttons.Remove(name))
                (down ? s_ButtonsDown : s_ButtonsUp).Add(name);
        }

        /// A named button is held while one of its keys (or SetButton) holds it; mappings survive Reset.
        public static void MapButton(string name, params KeyCode[] keys) { s_ButtonKeys[name] = keys; }

        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetAxis(string name, float value) { s_Axes[name] = value; }
        public static void SetScroll(Vector2 delta) { mouseScrollDelta = delta; }

        static void MapDefaults()
        {
            MapButton("Fire1", KeyCode.LeftControl, KeyCode.Mouse0);
            MapButton("Fire2", KeyCode.LeftAlt, KeyCode.Mouse1);
            MapButton("Fire3", KeyCode.LeftShift, KeyCode.Mouse2);
            MapButton("Jump", KeyCode.Space);
            MapButton("Submit", KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space);
            MapButton("Cancel", KeyCode.Escape);
        }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            s_Keys.Clear();
            s_Buttons.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
