// Stand-in for the Unity engine: Application (data folder and quitting).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Set by Quit; the frame loop (Engine) reads and clears it.
        internal static bool QuitRequested;

        // GAME_DATA_PATH if set, else ~/.game-data; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }
}
