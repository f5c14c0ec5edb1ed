// Stand-in for Unity's IMGUI (UnityEngine.GUI): buttons answer the host's pressGui requests; labels are kept
// for the host's `show`; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
        }
    }

    public sealed class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        // True once on the OnGUI pass after EngineLoop.pressGui with a matching label.
        public static bool Button(Rect position, string text, GUIStyle style) => EngineLoop.guiPressed(text);

        // The labels of the last OnGUI pass.
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text) => labels.Add(text);
    }
}
