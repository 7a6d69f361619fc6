// Stand-in for the Unity engine: Debug. Messages go to standard output, one line each;
// debug lines are not drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        // Unity prints a null message as "Null".
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
