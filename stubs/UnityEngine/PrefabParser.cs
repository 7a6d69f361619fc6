// Stand-in for the Unity engine: builds a prefab template from its text description (what the
// editor's prefab files hold). One object per line:
//   Path/Of/Object (inactive): Component, Component(field=value; field=value)
// The first line is the root; later paths name an already listed parent. Components are named by
// simple type name (stand-in types or the game's global ones).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabParser
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>The template: an asset never woken, with its placeholders filled.</summary>
        internal static GameObject Build(string file)
        {
            string[] lines = File.ReadAllLines(file);
            return Engine.Build(() => Parse(lines, file), true, true)[0];
        }

        static void Parse(string[] lines, string file)
        {
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    ParseLine(line, byPath);
                }
                catch (Exception e)
                {
                    throw new FormatException(file + ":" + (n + 1) + ": " + e.Message, e);
                }
            }
            if (byPath.Count == 0)
                throw new FormatException(file + ": no objects");
        }

        static void ParseLine(string line, Dictionary<string, GameObject> byPath)
        {
            int colon = line.IndexOf(':');
            if (colon < 0)
                throw new FormatException("expected 'Path: Components'");
            string path = line.Substring(0, colon).Trim();
            bool inactive = path.EndsWith("(inactive)");
            if (inactive)
                path = path.Substring(0, path.Length - "(inactive)".Length).Trim();

            int slash = path.LastIndexOf('/');
            GameObject go = new GameObject(slash < 0 ? path : path.Substring(slash + 1));
            if (byPath.Count > 0)
            {
                string parentPath = slash < 0 ? "" : path.Substring(0, slash);
                if (!byPath.TryGetValue(parentPath, out GameObject parent))
                    throw new FormatException("parent '" + parentPath + "' is not listed before '" + path + "'");
                go.transform.SetParent(parent.transform, false);
            }
            byPath[path] = go;
            go.m_activeSelf = !inactive;

            foreach (string spec in SplitTopLevel(line.Substring(colon + 1), ','))
            {
                string s = spec.Trim();
                if (s.Length == 0)
                    continue;
                int open = s.IndexOf('(');
                string typeName = (open < 0 ? s : s.Substring(0, open)).Trim();
                Component c = go.AddComponent(ComponentType(typeName));
                if (open < 0)
                    continue;
                if (!s.EndsWith(")"))
                    throw new FormatException("missing ')' after " + typeName);
                foreach (string assignment in s.Substring(open + 1, s.Length - open - 2).Split(';'))
                {
                    if (assignment.Trim().Length == 0)
                        continue;
                    int eq = assignment.IndexOf('=');
                    if (eq < 0)
                        throw new FormatException("expected field=value in " + typeName);
                    Set(c, assignment.Substring(0, eq).Trim(), assignment.Substring(eq + 1).Trim());
                }
            }
        }

        /// <summary>Splits on separator where it is not inside parentheses.</summary>
        static List<string> SplitTopLevel(string text, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(')
                    depth++;
                else if (text[i] == ')')
                    depth--;
                else if (text[i] == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>A stand-in type (UnityEngine.*) or a game type in the global namespace.</summary>
        static Type ComponentType(string name)
        {
            if (s_types.TryGetValue(name, out Type type))
                return type;
            foreach (Type t in typeof(Object).Assembly.GetTypes())
            {
                if (t.Name == name && t.IsPublic && typeof(Component).IsAssignableFrom(t))
                    type = t;
            }
            if (type == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(name, false);
                    if (t != null && typeof(Component).IsAssignableFrom(t) && (type == null || a.GetName().Name == "Assembly-CSharp"))
                        type = t;
                }
            }
            if (type == null)
                throw new FormatException("unknown component '" + name + "'");
            s_types[name] = type;
            return type;
        }

        /// <summary>Sets a public field or property, or a [SerializeField] field, from its text.</summary>
        static void Set(Component c, string member, string text)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                {
                    f.SetValue(c, Convert(text, f.FieldType));
                    return;
                }
                // Unity's serializer stores fields only, but here a property with a public setter
                // is also set, which runs that setter's code.
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.GetSetMethod() != null)
                {
                    p.SetValue(c, Convert(text, p.PropertyType));
                    return;
                }
            }
            throw new FormatException(c.GetType().Name + " has no settable member '" + member + "'");
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type.IsPrimitive)
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            float[] v = Array.ConvertAll(text.Split(','), s => float.Parse(s.Trim(), CultureInfo.InvariantCulture));
            float At(int i, float missing) => i < v.Length ? v[i] : missing;
            if (type == typeof(Vector2))
                return new Vector2(At(0, 0f), At(1, 0f));
            if (type == typeof(Vector3))
                return new Vector3(At(0, 0f), At(1, 0f), At(2, 0f));
            if (type == typeof(Vector4))
                return new Vector4(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 0f));
            if (type == typeof(Color))
                return new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f));
            if (type == typeof(Quaternion))
                return Quaternion.Euler(At(0, 0f), At(1, 0f), At(2, 0f));
            throw new FormatException("cannot set a value of type " + type.Name);
        }
    }
}
