// Stand-in for the game engine's API (UnityEngine): immediate-mode GUI and gizmos; GUI.Label keeps the text drawn this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The texts that GUI.Label drew during the last OnGUI pass (engine-only, for the host).</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { Drawn.Add(text); }

        /// <summary>The engine loop calls this right before the OnGUI pass.</summary>
        public static void BeginFrame() { Drawn.Clear(); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
