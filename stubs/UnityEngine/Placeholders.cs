// Stand-in for the Unity engine: what the editor would have wired up. After a prefab template is
// built and after a scene builder runs, every serialized field of the game's components that is
// still null gets a blank stand-in (missing art and missing wiring become blank placeholders):
// - GameObject/Component: a descendant named after the field (its component of that type, added if
//   missing), else a blank child of that name carrying it;
// - array/List of those: the children, in order, of a descendant named after the field, else five
//   blank children of a blank child of that name;
// - other Objects (Sprite, Material...): a blank asset; array/List of those or of Color: five;
// - [Serializable] class: a new instance, filled the same way.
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
                List<object> entries = new List<object>();
                if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
                {
                    // The children of a descendant named after the field, in order; else five blank ones.
                    GameObject group = (GameObject)FindOrMakeChild(typeof(GameObject), name, owner, d, depth);
                    if (group == null)
                        return null;
                    if (group.transform.childCount == 0)
                    {
                        for (int i = 0; i < ListLength; i++)
                            FindOrMakeChild(typeof(GameObject), name + i, group, d + 1, depth);
                    }
                    foreach (Transform child in group.transform.m_children)
                        entries.Add(ComponentOf(child.m_gameObject, element));
                }
                else
                {
                    for (int i = 0; i < ListLength; i++)
                        entries.Add(element == typeof(Color) ? Color.white : Assets.CreateBlank(element, name + i));
                }
                IList list = type.IsArray ? Array.CreateInstance(element, entries.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < entries.Count; i++)
                {
                    if (type.IsArray)
                        list[i] = entries[i];
                    else
                        list.Add(entries[i]);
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
            bool concrete = IsConcrete(type);
            GameObject found = FindDescendant(owner.transform, name);
            if (found != null)
                return ComponentOf(found, type);
            if (d >= MaxDepth || !(concrete || type == typeof(GameObject)))
                return null;
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            depth[child] = d + 1;
            return ComponentOf(child, type);
        }

        /// <summary>The object itself, or its component of the type (added if missing and concrete).</summary>
        static object ComponentOf(GameObject go, Type type)
        {
            if (type == typeof(GameObject))
                return go;
            Component c = go.GetComponent(type);
            if (c == null && IsConcrete(type))
                c = go.AddComponent(type);
            return c;
        }

        static bool IsConcrete(Type type)
        {
            return !type.IsAbstract && !type.IsInterface && type != typeof(Component)
                && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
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
