// Stand-in for the Unity engine: GameObject (name, tag, active state, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        /// <summary>Prefab templates and blank placeholders: never woken, updated, found or unloaded.</summary>
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        readonly RectTransform m_transform;

        /// <summary>
        /// A plain field here, so any string is kept, even a tag that is not defined; Unity's tag
        /// setter throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = Engine.BuildingAssets;
            // Each object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.OnGameObjectCreated(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns quietly, where Unity throws a
            // MissingReferenceException.
            if (m_activeSelf == value || m_destroyed)
                return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            Engine.OnActiveChanged(this, wasActive);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(typeof(T), false, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        /// <summary>Depth first, this object first; inactive objects are skipped unless asked for.</summary>
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in m_transform.m_children)
            {
                c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectComponents(typeof(T), includeInactive, found, true);
            return found.ToArray();
        }

        void CollectComponents<T>(Type type, bool includeInactive, List<T> found, bool children = false)
        {
            if (children && !includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    found.Add((T)(object)c);
            }
            if (!children)
                return;
            foreach (Transform child in m_transform.m_children)
                child.m_gameObject.CollectComponents(type, includeInactive, found, true);
        }

        // ---- find ----

        /// <summary>An active live object by name, or by path from a root ("a/b/c").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = path.Substring(0, slash);
                foreach (GameObject go in Engine.LiveGameObjects())
                {
                    if (go.m_transform.m_parent == null && go.name == rootName && go.m_activeSelf)
                    {
                        Transform t = go.m_transform.Find(path.Substring(slash + 1));
                        if (t != null && t.m_gameObject.activeInHierarchy)
                            return t.m_gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }
}
