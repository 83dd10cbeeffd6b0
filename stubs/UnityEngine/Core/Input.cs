// Stands in for UnityEngine.Input and KeyCode: keys pressed by EngineHost.PressKey are down for one frame.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        Escape = 27,
    }

    public static class Input {
        static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) { s_Pending.Add(key); }

        internal static void BeginFrame() {
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        internal static void Clear() {
            s_Pending.Clear();
            s_Down.Clear();
        }

        /// <summary>
        /// Only keys given to Press count here; Unity reads the real keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
    }
}
