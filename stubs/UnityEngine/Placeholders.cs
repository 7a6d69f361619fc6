// Stand-in for the Unity engine: what the editor would have wired up. After a prefab template is
// built and after a scene builder runs, every serialized field of the game's components that is
// still null gets a blank stand-in (missing art and missing wiring become blank placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int ListLength = 5;
        // Blank children whose own fields need blank children... stop after a few levels.
        const int MaxDepth = 4;

        /// <summary>Fills the components of the given objects, and of the blank children it adds to them.</summary>
        internal static void Fill(List<GameObject> created)
        {
            Dictionary<GameObject, int> depth = new Dictionary<GameObject, int>();
            for (int i = 0; i < created.Count; i++)
            {
                GameObject go = created[i];
                if (go.m_destroyed)
                    continue;
                depth.TryGetValue(go, out int d);
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!SerializedFields.IsEngineType(c.GetType()))
                        FillFields(c, go, d, depth);
                }
            }
        }

        static void FillFields(object target, GameObject owner, int d, Dictionary<GameObject, int> depth)
        {
            foreach (FieldInfo f in SerializedFields.Of(target.GetType()))
            {
                // The engine's own components hold their own values.
                if (SerializedFields.IsEngineType(f.DeclaringType) || f.GetValue(target) != null)
                    continue;
                object value = Make(f.FieldType, f.Name, owner, d, depth);
                if (value != null)
                    f.SetValue(target, value);
            }
        }

        static object Make(Type type, string name, GameObject owner, int d, Dictionary<GameObject, int> depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return FindOrMakeChild(type, name, owner, d, depth);
            if (typeof(Object).IsAssignableFrom(type))
                return Assets.CreateBlank(type, name);

            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                if (element != typeof(Color) && !typeof(Object).IsAssignableFrom(element))
                    return null;
                IList list = type.IsArray ? Array.CreateInstance(element, ListLength) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < ListLength; i++)
                {
                    object entry = element == typeof(Color) ? Color.white : Make(element, name + i, owner, d, depth);
                    if (type.IsArray)
                        list[i] = entry;
                    else
                        list.Add(entry);
                }
                return list;
            }

            if (SerializedFields.IsSerializableClass(type) && d < MaxDepth)
            {
                object value = SerializedFields.New(type);
                FillFields(value, owner, d + 1, depth);
                return value;
            }
            return null;
        }

        /// <summary>
        /// A descendant named after the field (with that component, added if missing), else a blank
        /// child of that name carrying the component.
        /// </summary>
        static object FindOrMakeChild(Type type, string name, GameObject owner, int d, Dictionary<GameObject, int> depth)
        {
            bool concrete = !type.IsAbstract && !type.IsInterface && type != typeof(Component)
                && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
            GameObject found = FindDescendant(owner.transform, name);
            if (found != null)
            {
                if (type == typeof(GameObject))
                    return found;
                Component c = found.GetComponent(type);
                return c == null && concrete ? found.AddComponent(type) : c;
            }
            if (d >= MaxDepth || !(concrete || type == typeof(GameObject)))
                return null;
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            depth[child] = d + 1;
            if (type == typeof(GameObject))
                return child;
            return child.AddComponent(type);
        }

        static GameObject FindDescendant(Transform parent, string name)
        {
            foreach (Transform child in parent.m_children)
            {
                if (child.m_gameObject.name == name)
                    return child.m_gameObject;
                GameObject found = FindDescendant(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
