// Stands in for UnityEngine.Input: the host presses keys, buttons and mouse buttons and sets axes
// (stand-in-only setters); a change shows as Down/Up during the frame stepped next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly HashSet<string> s_Buttons = new HashSet<string>();
        static readonly HashSet<string> s_PendingButtonDown = new HashSet<string>();
        static readonly HashSet<string> s_PendingButtonUp = new HashSet<string>();
        static readonly HashSet<string> s_ButtonDown = new HashSet<string>();
        static readonly HashSet<string> s_ButtonUp = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        // The project's Input Manager settings: the buttons and axes the game reads on Android,
        // on the keys its desktop path uses (K = OK, J = menu, L = back, W/S/A/D and arrows).
        static readonly Dictionary<string, KeyCode[]> s_ButtonKeys = new Dictionary<string, KeyCode[]>
        {
            { "ConfirmJoystick", new[] { KeyCode.K } },
            { "MenuJoystick", new[] { KeyCode.J } },
            { "BackJoystick", new[] { KeyCode.L } },
        };
        static readonly Dictionary<string, KeyCode[][]> s_AxisKeys = new Dictionary<string, KeyCode[][]>
        {
            { "HorizontalCommon", new[] { new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow } } },
            { "VerticalCommon", new[] { new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow } } },
        };

        static bool AnyOf(string buttonName, HashSet<KeyCode> keys)
        {
            KeyCode[] mapped;
            return s_ButtonKeys.TryGetValue(buttonName, out mapped) && Array.Exists(mapped, keys.Contains);
        }

        // ---- host side ----

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Keys.Add(key))
            {
                s_PendingDown.Add(key);
            }
            else if (!down && s_Keys.Remove(key))
            {
                s_PendingUp.Add(key);
            }
        }

        public static void SetKey(string name, bool down)
        {
            SetKey(KeyFromName(name), down);
        }

        public static void SetButton(string buttonName, bool down)
        {
            if (down && s_Buttons.Add(buttonName))
            {
                s_PendingButtonDown.Add(buttonName);
            }
            else if (!down && s_Buttons.Remove(buttonName))
            {
                s_PendingButtonUp.Add(buttonName);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_PendingDown);
            s_PendingDown.Clear();
            s_Up.Clear();
            s_Up.UnionWith(s_PendingUp);
            s_PendingUp.Clear();
            s_ButtonDown.Clear();
            s_ButtonDown.UnionWith(s_PendingButtonDown);
            s_PendingButtonDown.Clear();
            s_ButtonUp.Clear();
            s_ButtonUp.UnionWith(s_PendingButtonUp);
            s_PendingButtonUp.Clear();
        }

        internal static void ResetInput()
        {
            foreach (HashSet<KeyCode> set in new[] { s_Keys, s_PendingDown, s_PendingUp, s_Down, s_Up })
            {
                set.Clear();
            }
            foreach (HashSet<string> set in new[] { s_Buttons, s_PendingButtonDown, s_PendingButtonUp, s_ButtonDown, s_ButtonUp })
            {
                set.Clear();
            }
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "[1]", "joystick button 0", "mouse 0", ...
        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
            }
            if (n.Length == 1 && char.IsDigit(n[0]))
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1]))
            {
                return KeyCode.Keypad0 + (n[1] - '0');
            }
            if (n.StartsWith("joystick button "))
            {
                return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
            }
            if (n.StartsWith("mouse "))
            {
                return KeyCode.Mouse0 + int.Parse(n.Substring(6));
            }
            KeyCode key;
            // Enum.TryParse also accepts plain numbers, so a name such as "12" yields an undefined
            // KeyCode here, where Unity throws an ArgumentException for an unknown key name.
            if (Enum.TryParse(n.Replace(" ", ""), true, out key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // ---- game side ----

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyFromName(name));
        }

        public static bool GetButton(string buttonName)
        {
            // A button name that is neither set by the host nor mapped to keys gives false here,
            // and so do GetButtonDown and GetButtonUp, while Unity throws an ArgumentException for
            // a button that is not set up in the Input Manager.
            return s_Buttons.Contains(buttonName) || AnyOf(buttonName, s_Keys);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_ButtonDown.Contains(buttonName) || AnyOf(buttonName, s_Down);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return s_ButtonUp.Contains(buttonName) || AnyOf(buttonName, s_Up);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            KeyCode[][] keys;
            // An axis name with neither a host value nor a key mapping gives 0 here, while Unity
            // throws an ArgumentException for an axis that is not set up; mapped keys also jump
            // straight to -1, 0 or 1, with none of the smoothing Unity's GetAxis applies.
            if (!s_Axes.TryGetValue(axisName, out v) && s_AxisKeys.TryGetValue(axisName, out keys))
            {
                v = (Array.Exists(keys[1], s_Keys.Contains) ? 1f : 0f) - (Array.Exists(keys[0], s_Keys.Contains) ? 1f : 0f);
            }
            return v;
        }

        public static float GetAxisRaw(string axisName)
        {
            // This returns exactly what GetAxis returns, while in Unity only GetAxisRaw skips the
            // keyboard smoothing.
            return GetAxis(axisName);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static bool anyKey
        {
            get { return s_Keys.Count > 0 || s_Buttons.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_Down.Count > 0 || s_ButtonDown.Count > 0; }
        }
    }
}
