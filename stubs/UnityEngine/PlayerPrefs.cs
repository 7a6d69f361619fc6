// Stand-in for the Unity engine: PlayerPrefs, kept as "key<TAB>value" lines in
// PlayerPrefs.txt under Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                    Reload();
                return s_values;
            }
        }

        // 0 when the key is missing or holds no int.
        public static int GetInt(string key)
        {
            string text;
            int result;
            if (Values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
                sb.Append(pair.Key).Append('\t').Append(pair.Value).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        // Reads the file again, dropping what is held in memory.
        internal static void Reload()
        {
            s_values = new Dictionary<string, string>();
            string path = FilePath;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                    s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }
    }
}
