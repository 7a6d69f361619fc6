// Stand-in for the Unity engine: UnityEngine.Object with Unity's null semantics, Instantiate,
// Destroy, DontDestroyOnLoad and FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public Object()
        {
            Engine.Register(this);
        }

        /// <summary>
        /// The name can still be read and set after the object is destroyed in this stub, unlike
        /// Unity, which throws a MissingReferenceException for a destroyed object.
        /// </summary>
        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>True for a null reference or an Object that has been destroyed.</summary>
        internal static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        /// <summary>A destroyed Object equals null; two Objects are equal only if they are the same.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null))
                return IsDead(a);
            if (ReferenceEquals(a, null))
                return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsDead(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return m_destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, position, rotation);
        }

        // ---- Destroy ----

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsDead(obj))
                return;
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>Prefab templates are only destroyed with allowDestroyingAssets.</summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsDead(obj))
                return;
            Engine.DestroyNow(obj, true, allowDestroyingAssets);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsDead(go))
                return;
            Transform root = go.transform;
            while (root.m_parent != null)
                root = root.m_parent;
            root.m_gameObject.m_dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsAssignableFrom(typeof(GameObject)))
                    found.Add(go);
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            return all.Length > 0 ? (T)all[0] : null;
        }
    }
}
