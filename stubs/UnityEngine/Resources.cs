// Stand-in for the Unity engine: Resources and TextAsset. <Root>/<path>.txt is a TextAsset,
// <Root>/<path>.prefab a GameObject template built from its description, <Root>/<path>.ogg a blank
// AudioClip, anything else a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_text = text;
        }

        public string text
        {
            get { return m_text; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    public static class Resources
    {
        // The folder that plays Unity's Resources folder.
        static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The same path (and type) gives the same asset until Engine.Reset.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string file = Path.Combine(Root, path);
            if (type == typeof(Object))
                type = File.Exists(file + ".txt") ? typeof(TextAsset)
                    : File.Exists(file + ".ogg") ? typeof(AudioClip) : typeof(GameObject);
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);

            string key = type.FullName + "|" + path;
            if (s_cache.TryGetValue(key, out Object asset) && asset != null)
                return asset;
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) && File.Exists(file + ".txt"))
                asset = new TextAsset(File.ReadAllText(file + ".txt")) { name = name };
            else if (type == typeof(GameObject) && File.Exists(file + ".prefab"))
                asset = PrefabParser.Build(file + ".prefab");
            else if (type == typeof(GameObject))
                asset = Engine.Build(() => new GameObject(name), true, false)[0];
            else
                asset = Assets.CreateBlank(type, name);
            s_cache[key] = asset;
            return asset;
        }

        internal static void Clear()
        {
            s_cache.Clear();
        }
    }
}
