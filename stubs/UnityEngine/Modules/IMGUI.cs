// Stand-in for UnityEngine immediate-mode GUI (Unity engine): GUI, GUIStyle, GUIStyleState, TextAnchor: nothing is drawn; GUI keeps the text of the last label.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static string labelText { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style) { labelText = text; }
    }
}
