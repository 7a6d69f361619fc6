// Stand-in for the Unity engine: which fields Unity serializes, and Instantiate's copy of a
// hierarchy with its serialized field values (references inside the copy point at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Public fields not [NonSerialized] and [SerializeField] ones, bases included, whose type
        /// Unity can serialize.
        /// </summary>
        internal static FieldInfo[] Of(Type type)
        {
            if (s_cache.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    if (IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            s_cache[type] = fields;
            return fields;
        }

        internal static bool IsSerializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            Type element = ElementType(t);
            if (element != null)
                return ElementType(element) == null && IsSerializable(element);
            // Every struct in this engine assembly counts as serializable here, whereas Unity
            // serializes only its listed built-in structs, such as Vector3, Quaternion, Color and
            // Rect.
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                return true;
            return IsSerializableClass(t) || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !IsSystemType(t));
        }

        /// <summary>A user class marked [Serializable], stored by value.</summary>
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.ContainsGenericParameters
                && !IsSystemType(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSystemType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        /// <summary>The element type of a one-dimensional array or a List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        internal static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }
    }

    internal static class Cloner
    {
        /// <summary>Instantiate: copies a GameObject's hierarchy (or a component's) or an asset.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (Object.IsDead(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object asset = (Object)SerializedFields.New(original.GetType());
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Engine.Build(() =>
            {
                GameObject root = CopyHierarchy(source, map);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null)
                    t.SetParent(parent, false);
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation;
                }
                foreach (KeyValuePair<object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, map);
                }
            }, false, false);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;

            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;

            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = copy;
                copy.m_components.Add(cc);
                Engine.OnComponentAdded(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_children)
            {
                if (child.m_destroyed)
                    continue;
                Transform childCopy = CopyHierarchy(child.m_gameObject, map).transform;
                childCopy.m_parent = to;
                to.m_children.Add(childCopy);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields.Of(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        /// <summary>Objects are remapped into the copy, arrays, Lists and [Serializable] classes copied by value.</summary>
        static object CopyValue(object value, Dictionary<object, Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array from = (Array)value;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                    to.SetValue(CopyValue(from.GetValue(i), map, depth), i);
                return to;
            }
            if (value is IList list && SerializedFields.ElementType(type) != null)
            {
                IList to = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    to.Add(CopyValue(item, map, depth));
                return to;
            }
            if (SerializedFields.IsSerializableClass(type))
            {
                // Unity stops serializing nested classes after ten levels.
                if (depth >= 10)
                    return null;
                object to = SerializedFields.New(type);
                CopyFields(value, to, map, depth + 1);
                return to;
            }
            return value;
        }
    }
}
