// Stand-in for the Unity engine: Input. There is no keyboard or mouse here: no key is ever
// down and the mouse stays at the origin (the player sends pointer events itself).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        M = 109,
    }
}
