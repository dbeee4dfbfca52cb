// Stand-in for the game engine's API (UnityEngine): pointer, touches and keys, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static Vector3 s_Mouse;
        static bool s_MousePressed;
        static Touch[] s_Touches = new Touch[0];
        static readonly Dictionary<KeyCode, int> s_KeysUp = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get { return s_Mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_MousePressed; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.TryGetValue(key, out int frame) && frame == Time.frameCount; }

        // Host-facing.
        public static void SetMouse(Vector3 position, bool pressed) { s_Mouse = position; s_MousePressed = pressed; }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        /// <summary>GetKeyUp(key) answers true during the next frame only.</summary>
        public static void ReleaseKey(KeyCode key) { s_KeysUp[key] = Time.frameCount + 1; }
        public static void Clear() { s_Mouse = Vector3.zero; s_MousePressed = false; s_Touches = new Touch[0]; s_KeysUp.Clear(); }
    }
}
