// Stand-in for Unity's UnityEngine.Input (keys as the host presses them with Host.SetKey; GetKeyDown/GetKeyUp,
// anyKeyDown and inputString hold until the end of the next frame) and UnityEngine.KeyCode (Unity's values).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static string inputString { get; private set; } = string.Empty;

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (!(pressed ? held.Add(key) : held.Remove(key))) return;
            (pressed ? down : up).Add(key);
            if (!pressed) return;
            // Shift is never consulted, so A to Z always add lowercase letters, unlike Unity,
            // where inputString follows Shift and the keyboard layout.
            if (key == KeyCode.Return) inputString += "\n";
            else if (key == KeyCode.Backspace) inputString += "\b";
            else if (key >= KeyCode.Space && key <= KeyCode.Z) inputString += (char)key;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = string.Empty;
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
    }
}
