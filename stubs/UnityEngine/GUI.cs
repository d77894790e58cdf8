// A stand-in for the Unity engine, not the engine: immediate-mode GUI that records what it draws as text
// lines and answers button clicks.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft, UpperRight, MiddleCenter }

    public enum EventType { MouseUp, Repaint, Layout }

    /// <summary>The GUI event that OnGUI is being called for.</summary>
    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
        public Font font;
        public bool wordWrap;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            alignment = other.alignment;
            fontSize = other.fontSize;
            font = other.font;
            wordWrap = other.wordWrap;
        }
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            GUI.scale = scale;
            GUI.pivot = pivotPoint;
        }
    }

    /// <summary>Rects are in pixels from the top left. Each frame's drawing is kept for Engine.Show.</summary>
    public static class GUI
    {
        internal static List<string> drawn = new List<string>();
        internal static Vector2 scale, pivot;
        private static Stack<KeyValuePair<Rect, Vector2>> views = new Stack<KeyValuePair<Rect, Vector2>>();

        public static Color color = Color.white;
        public static int depth;

        internal static void Begin()
        {
            drawn = new List<string>();
            views.Clear();
        }

        /// <summary>Places a rect inside the open scroll view and the scale; false when the view clips it away.</summary>
        private static bool Place(ref Rect rect)
        {
            if (views.Count > 0)
            {
                KeyValuePair<Rect, Vector2> view = views.Peek();
                rect = new Rect(rect.x + view.Key.x - view.Value.x, rect.y + view.Key.y - view.Value.y, rect.width, rect.height);
                if (!rect.Overlaps(view.Key))
                    return false;
            }
            rect = new Rect(pivot.x + (rect.x - pivot.x) * scale.x, pivot.y + (rect.y - pivot.y) * scale.y, rect.width * scale.x, rect.height * scale.y);
            return true;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null && Place(ref position))
                drawn.Add(string.Format("texture {0} at {1}{2}", image.name, position, color.a < 1f ? string.Format(" alpha {0:0.##}", color.a) : ""));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (Place(ref position))
                drawn.Add(string.Format("label \"{0}\" at {1}", text, position));
        }

        /// <summary>True for the click's event in the frame a click lands in the rect.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (!Place(ref position))
                return false;
            drawn.Add(string.Format("button {0} at {1}", style.normal.background ? style.normal.background.name : text, position));
            return Event.current.type == EventType.MouseUp && position.Contains(new Vector2(Input.mouse.x, Screen.height - Input.mouse.y));
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            views.Push(new KeyValuePair<Rect, Vector2>(position, scrollPosition));
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            views.Pop();
        }
    }
}
