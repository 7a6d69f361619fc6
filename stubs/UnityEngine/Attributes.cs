// Stand-in for the Unity engine: the attributes the scripts and the engine read.
using System;

namespace UnityEngine
{
    // A private field that is serialized: copied by Instantiate and filled with placeholders.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // Adding the marked component adds a component of m_Type0 first when the object lacks one.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
