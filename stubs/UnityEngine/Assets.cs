// Stand-in for the Unity engine: blank art assets (Sprite, Texture2D, Material, Shader) and
// AssetBundle. No pixels are kept; a blank asset only carries its name and the values set on it.
using System;

namespace UnityEngine
{
    internal static class Assets
    {
        /// <summary>A blank asset of the given type named name, or null for abstract types.</summary>
        internal static Object CreateBlank(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return null;
            Object asset = (Object)SerializedFields.New(type);
            asset.name = name;
            return asset;
        }
    }

    /// <summary>No pixels are kept, so the size is not either.</summary>
    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }

        internal Texture2D()
        {
        }

        /// <summary>A blank texture: every sample is clear (0, 0, 0, 0).</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            return new Color(0f, 0f, 0f, 0f);
        }
    }

    /// <summary>A blank sprite: only its name.</summary>
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    /// <summary>A shader is only a name here.</summary>
    public sealed class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Material : Object
    {
        [SerializeField]
        Shader m_shader;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            m_shader = shader;
        }

        public Shader shader
        {
            get
            {
                if (m_shader == null)
                    m_shader = new Shader { name = "Default" };
                return m_shader;
            }
        }

        /// <summary>Nothing is rendered, so nothing reads the value.</summary>
        public void SetFloat(string name, float value)
        {
        }
    }

    /// <summary>Nothing is packed into bundles here; the scripts only keep a reference to one.</summary>
    public sealed class AssetBundle : Object
    {
        internal AssetBundle()
        {
        }
    }
}
