// Stand-in for UnityEngine.Input: one pointer (mouse and touch 0), keys and the accelerometer, as
// the host sets them between frames; down edges are worked out as each frame begins.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool pointerNow, pointerPrev;
        static Vector2 hostPos, pointerPos;
        static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysPrev = new HashSet<KeyCode>();
        static readonly List<KeyCode> keysTapped = new List<KeyCode>();
        static bool pointerSet;

        public static Vector3 acceleration { get; internal set; } = new Vector3(0, 0, -1);
        public static Vector3 mousePosition { get { return pointerPos; } }

        /// <summary>
        /// Only button 0 is reported in this stub; Unity also reports buttons 1 and 2 (right and
        /// middle), which are always false here.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pointerNow; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pointerNow && !pointerPrev; }
        public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysPrev.Contains(key); }

        // ---- host side ----
        internal static void SetPointer(Vector2 position, bool pressed)
        {
            hostPos = position;
            pointerSet = pressed;
        }

        internal static void TapKey(KeyCode key) { keysTapped.Add(key); }

        internal static void BeginFrame()
        {
            pointerPrev = pointerNow;
            pointerNow = pointerSet;
            pointerPos = hostPos;
            keysPrev.Clear();
            keysPrev.UnionWith(keysNow);
            keysNow.Clear();
            keysNow.UnionWith(keysTapped);
            keysTapped.Clear();
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }
}
