// Stand-in for the Unity engine: blank art assets (Sprite, Texture2D, Material, Shader) and
// AssetBundle. No pixels are kept; a blank asset only carries its name and the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Assets
    {
        /// <summary>A blank asset of the given type named name, or null for abstract types.</summary>
        internal static Object CreateBlank(Type type, string name)
        {
            if (type == typeof(Texture))
                type = typeof(Texture2D);
            if (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return null;
            Object asset = (Object)SerializedFields.New(type);
            asset.name = name;
            return asset;
        }
    }

    public class Texture : Object
    {
        public virtual int width
        {
            get { return 1; }
        }

        public virtual int height
        {
            get { return 1; }
        }
    }

    public sealed class Texture2D : Texture
    {
        readonly int m_width = 1, m_height = 1;

        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        internal Texture2D()
        {
        }

        public override int width
        {
            get { return m_width; }
        }

        public override int height
        {
            get { return m_height; }
        }

        /// <summary>A blank texture: every sample is Color.clear.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            return new Color(0f, 0f, 0f, 0f);
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_texture;

        internal Sprite()
        {
        }

        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                    m_texture = (Texture2D)Assets.CreateBlank(typeof(Texture2D), name);
                return m_texture;
            }
        }
    }

    public sealed class Shader : Object
    {
        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        [SerializeField]
        Shader m_shader;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            m_shader = shader;
        }

        public Material(Material source)
        {
            m_shader = source.m_shader;
            name = source.name;
            m_floats = new Dictionary<string, float>(source.m_floats);
        }

        public Shader shader
        {
            get
            {
                if (m_shader == null)
                    m_shader = Shader.Find("Default");
                return m_shader;
            }
            set { m_shader = value; }
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            m_floats.TryGetValue(name, out float value);
            return value;
        }
    }

    /// <summary>Nothing is packed into bundles here: a bundle holds no assets.</summary>
    public sealed class AssetBundle : Object
    {
        internal AssetBundle()
        {
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroy(this);
        }
    }
}
