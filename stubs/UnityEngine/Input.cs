// Stand-in for Unity's engine (not Unity): Input; the host presses and holds keys and sets the touch count.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Press and Hold only queue keys. BeginFrame turns them into what GetKey, GetKeyDown and
    /// anyKey report, so a key shows nothing until the next frame begins.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public struct Touch { }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(),
            newlyHeld = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static int touches;

        // Down (GetKeyDown and GetKey) during the next frame only.
        public static void Press(KeyCode k) { pressed.Add(k); }

        // Held until released; GetKeyDown in its first frame.
        public static void Hold(KeyCode k, bool isDown)
        {
            if (!isDown) held.Remove(k);
            else if (held.Add(k)) newlyHeld.Add(k);
        }

        public static void SetTouchCount(int n) { touches = n; }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(newlyHeld); down.UnionWith(pressed);
            keys.Clear(); keys.UnionWith(held); keys.UnionWith(pressed);
            newlyHeld.Clear(); pressed.Clear();
        }

        internal static void Clear()
        {
            held.Clear(); pressed.Clear(); newlyHeld.Clear(); down.Clear(); keys.Clear();
            touches = 0;
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKey => keys.Count > 0;
        public static int touchCount => touches;
    }
}
