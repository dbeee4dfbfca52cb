// Stand-in for the game engine's API (UnityEngine): pointer, touches and keys, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static Vector3 s_Mouse;
        static Touch[] s_Touches = new Touch[0];
        static readonly Dictionary<KeyCode, int> s_KeysUp = new Dictionary<KeyCode, int>();

        /// <summary>
        /// Stays where SetMouse put it (zero at start); Unity tracks the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get { return s_Mouse; } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.TryGetValue(key, out int frame) && frame == Time.frameCount; }

        // Host-facing.
        public static void SetMouse(Vector3 position) { s_Mouse = position; }
        /// <summary>
        /// Null leaves no touches.
        /// </summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        /// <summary>GetKeyUp(key) answers true during the next frame only.</summary>
        public static void ReleaseKey(KeyCode key) { s_KeysUp[key] = Time.frameCount + 1; }
        public static void Clear() { s_Mouse = Vector3.zero; s_Touches = new Touch[0]; s_KeysUp.Clear(); }
    }
}
