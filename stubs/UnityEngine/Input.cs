// Stand-in for the Unity engine, not Unity: the keyboard, as keys that the host holds down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D, S, W, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        private static HashSet<KeyCode> next = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        // The host's call: these keys, and only these, are held from the next frame on.
        public static void Hold(params KeyCode[] keys) => next = new HashSet<KeyCode>(keys);

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(next.Except(held));
            held = new HashSet<KeyCode>(next);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            if (axisName != "Horizontal") throw new ArgumentException("Input axis " + axisName + " is not set up");
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
        }
    }
}
