// Stand-in for the Unity engine: the world of live objects, the lifecycle (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) and the frame loop that Unity itself would run.
// Engine is a stand-in extra: the player and the tests drive frames through it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Time.deltaTime of one frame.
        const float FrameStep = 1f / 30f;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested
        {
            get { return Application.QuitRequested; }
        }

        // Every Object not yet destroyed (for Reset), and the scene's objects in creation order.
        static readonly List<Object> s_objects = new List<Object>();
        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();

        // Scene builds and Instantiate wake their objects only once they are complete.
        static int s_deferDepth;
        static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
        // Prefab templates are built as assets; the objects a build makes are tracked for placeholders.
        static int s_assetDepth;
        static List<GameObject> s_tracking;

        internal static bool InFrame { get; private set; }

        internal static bool BuildingAssets
        {
            get { return s_assetDepth > 0; }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            InFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                InFrame = false;
            }
        }

        static void RunFrame()
        {
            // Every frame advances time by a fixed 1/30 second, however much real time has passed;
            // in Unity deltaTime is measured from the real length of the previous frame.
            Time.deltaTime = FrameStep;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            SceneManager.SwitchRequestedOutsideFrame();
            Purge();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_destroyed && !mb.m_started && mb.m_awoken && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    Messages.Send(mb, "Start");
                }
            }
            SendToStarted("Update");
            Coroutines.ResumeAll();
            foreach (Component c in s_components.ToArray())
            {
                if (c is Animator animator && animator.isActiveAndEnabled)
                    animator.Advance(Time.deltaTime);
            }
            Physics.UpdateContacts(s_components);
            SendToStarted("LateUpdate");

            DestroyDue();
            SceneManager.SwitchAtEndOfFrame();
            Purge();
        }

        /// <summary>
        /// Forgets the whole world silently: every object and template is marked destroyed, build
        /// list, pending loads, coroutines, time, resource cache and quit request are cleared.
        /// </summary>
        public static void Reset()
        {
            foreach (Object o in s_objects)
                o.m_destroyed = true;
            s_objects.Clear();
            s_gameObjects.Clear();
            s_components.Clear();
            s_pendingDestroy.Clear();
            s_deferred.Clear();
            s_deferDepth = 0;
            s_assetDepth = 0;
            s_tracking = null;
            Coroutines.Clear();
            Physics.Clear();
            SceneManager.Clear();
            Resources.Clear();
            Time.Reset();
            Application.QuitRequested = false;
            PlayerPrefs.Reload();
        }

        // ---- registry ----

        internal static void Register(Object o)
        {
            s_objects.Add(o);
        }

        internal static void OnGameObjectCreated(GameObject go)
        {
            if (s_tracking != null)
                s_tracking.Add(go);
            if (!go.m_isAsset)
                s_gameObjects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c.m_gameObject.m_isAsset)
                return;
            s_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            if (s_deferDepth > 0)
            {
                mb.m_wakeDeferred = true;
                s_deferred.Add(mb);
            }
            else if (c.m_gameObject.activeInHierarchy)
                Wake(mb);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_gameObjects)
            {
                if (!go.m_destroyed)
                    yield return go;
            }
        }

        static void Purge()
        {
            s_objects.RemoveAll(o => o.m_destroyed);
            s_gameObjects.RemoveAll(o => o.m_destroyed);
            s_components.RemoveAll(o => o.m_destroyed);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in s_components)
            {
                if (c is MonoBehaviour mb)
                    list.Add(mb);
            }
            return list;
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled)
                    Messages.Send(mb, message);
            }
        }

        // ---- builds (scenes, Instantiate, prefab templates) ----

        /// <summary>
        /// Runs build with waking held back (or, for assets, never woken), fills the placeholders
        /// of the new objects if asked, then wakes the new behaviours in creation order.
        /// </summary>
        internal static List<GameObject> Build(Action build, bool asAssets, bool fillPlaceholders)
        {
            List<GameObject> saved = s_tracking;
            List<GameObject> created = new List<GameObject>();
            s_tracking = created;
            if (asAssets)
                s_assetDepth++;
            else
                s_deferDepth++;
            try
            {
                build();
                if (fillPlaceholders)
                    Placeholders.Fill(created);
            }
            finally
            {
                s_tracking = saved;
                // Templates loaded during a scene build are assets, not the scene's objects.
                if (saved != null && !asAssets)
                    saved.AddRange(created);
                if (asAssets)
                    s_assetDepth--;
                else
                    EndDefer();
            }
            return created;
        }

        static void EndDefer()
        {
            if (--s_deferDepth > 0)
                return;
            MonoBehaviour[] list = s_deferred.ToArray();
            s_deferred.Clear();
            foreach (MonoBehaviour mb in list)
                mb.m_wakeDeferred = false;
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
                    Wake(mb);
            }
        }

        // ---- lifecycle ----

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (!mb.m_destroyed && mb.enabled && !mb.m_enableCalled && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enableCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_enableCalled)
                return;
            mb.m_enableCalled = false;
            Messages.Send(mb, "OnDisable");
        }

        /// <summary>Called when go's activeInHierarchy may have changed (SetActive, SetParent).</summary>
        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (go.m_isAsset || isActive == wasActive)
                return;
            foreach (GameObject g in Hierarchy(go, true))
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed || mb.m_wakeDeferred)
                        continue;
                    if (isActive && g.activeInHierarchy)
                        Wake(mb);
                    else if (!isActive)
                    {
                        // Deactivating an object (not disabling a behaviour) stops its coroutines.
                        Disable(mb);
                        Coroutines.StopAll(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.m_gameObject.m_isAsset || !mb.m_awoken || !b.m_gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Wake(mb);
            else
                Disable(mb);
        }

        /// <summary>go and its descendants (depth first); onlyActiveSelf skips inactive children.</summary>
        internal static List<GameObject> Hierarchy(GameObject go, bool onlyActiveSelf)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                int at = i + 1;
                foreach (Transform child in list[i].transform.m_children)
                {
                    if (!onlyActiveSelf || child.m_gameObject.m_activeSelf)
                        list.Insert(at++, child.m_gameObject);
                }
            }
            return list;
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            s_pendingDestroy.Add(obj);
        }

        static void DestroyDue()
        {
            Object[] due = s_pendingDestroy.ToArray();
            s_pendingDestroy.Clear();
            foreach (Object obj in due)
            {
                if (!obj.m_destroyed)
                    DestroyNow(obj, true);
            }
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy on the woken behaviours, children too.</summary>
        internal static void DestroyNow(Object obj, bool callbacks, bool allowDestroyingAssets = false)
        {
            if (obj is GameObject go)
            {
                if (go.m_isAsset && !allowDestroyingAssets)
                {
                    // Unity logs this refusal as an error; here it is a plain line on standard
                    // output. In both, nothing is thrown and the asset stays.
                    Console.Out.WriteLine("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                List<GameObject> all = Hierarchy(go, false);
                if (callbacks)
                {
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_destroyed)
                                Disable(mb);
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken)
                                Messages.Send(mb, "OnDestroy");
                }
                foreach (GameObject g in all)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components)
                        c.m_destroyed = true;
                }
                Transform parent = go.transform.m_parent;
                if (parent != null)
                    parent.m_children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    // As in Unity the Transform stays, but the message is shorter than Unity's and
                    // goes to standard output instead of being logged as an error.
                    Console.Out.WriteLine("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                if (callbacks && comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_awoken)
                        Messages.Send(mb, "OnDestroy");
                }
                comp.m_destroyed = true;
                comp.m_gameObject.m_components.Remove(comp);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        /// <summary>Destroys the scene's root objects not kept by DontDestroyOnLoad.</summary>
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
                    DestroyNow(go, true);
            }
            Purge();
        }
    }

    /// <summary>Finds message methods (Update, OnTriggerEnter...) by name, public or not, in a type and its bases.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method called name taking paramCount parameters, or null.</summary>
        internal static MethodInfo Find(Type type, string name, int paramCount = 0)
        {
            if (!s_cache.TryGetValue((type, name, paramCount), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int count = m.GetParameters().Length;
                        if (m.Name == name && !m.IsGenericMethodDefinition && count == paramCount)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                s_cache[(type, name, paramCount)] = method;
            }
            return method;
        }

        /// <summary>Calls the message if the behaviour has it; exceptions are logged as Unity does.</summary>
        internal static void Send(Component target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m != null)
                Invoke(target, m, null);
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                // The return value is dropped. A Start or other message written as an iterator
                // returning IEnumerator therefore runs none of its body, because calling it only
                // creates the enumerator; Unity starts such a Start as a coroutine.
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the method is printed to standard output instead of
                // being logged as a Unity error, and the caller carries on.
                Console.Out.WriteLine(e.InnerException);
            }
        }
    }
}
