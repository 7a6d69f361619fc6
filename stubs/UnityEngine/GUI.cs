// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn and no button is
// ever pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; }
    }

    public class GUISkin : Object
    {
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        // Returns the scroll position it was given.
        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static void Label(string text)
        {
        }

        public static bool Button(string text)
        {
            return false;
        }
    }
}
