// Stands in for UnityEngine.Input and KeyCode: keys pressed by EngineHost.PressKey are down for one frame.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None = 0,
        Escape = 27,
    }

    public static class Input {
        static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) { s_Pending.Add(key); }

        internal static void BeginFrame() {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        internal static void Clear() {
            s_Pending.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
    }
}
