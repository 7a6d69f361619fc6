// Stand-in for the Unity engine: UnityEngine.SceneManagement. The player registers the build list
// (index, name, builder); a switch destroys the scene's objects not kept by DontDestroyOnLoad,
// builds the new scene, fills its placeholders and wakes its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name
        {
            get { return m_name; }
        }
    }

    public static class SceneManager
    {
        sealed class PendingLoad
        {
            public int index;
            public AsyncOperation operation;
            public bool outsideFrame;
        }

        static readonly SortedDictionary<int, KeyValuePair<string, Action>> s_buildList = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly List<PendingLoad> s_pending = new List<PendingLoad>();
        static Scene s_active;

        /// <summary>Stand-in extra: adds a scene to the build list; build makes its objects.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_buildList[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Request(IndexOf(sceneName), null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex, null);
        }

        /// <summary>Progress rises to 0.9; the switch waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Request(sceneBuildIndex, new AsyncOperation());
        }

        static int IndexOf(string sceneName)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> entry in s_buildList)
            {
                if (entry.Value.Key == sceneName)
                    return entry.Key;
            }
            Console.Out.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return -1;
        }

        static AsyncOperation Request(int index, AsyncOperation operation)
        {
            if (!s_buildList.ContainsKey(index))
            {
                if (index != -1)
                    Console.Out.WriteLine("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return operation;
            }
            s_pending.Add(new PendingLoad { index = index, operation = operation, outsideFrame = !Engine.InFrame });
            return operation;
        }

        /// <summary>Step 2 of a frame: switches asked for between frames happen first.</summary>
        internal static void SwitchRequestedOutsideFrame()
        {
            Process(true);
        }

        /// <summary>Step 9 of a frame.</summary>
        internal static void SwitchAtEndOfFrame()
        {
            Process(false);
        }

        static void Process(bool outsideFrameOnly)
        {
            // Loads asked for while switching wait for the next end of frame.
            int count = s_pending.Count;
            while (count-- > 0 && s_pending.Count > 0)
            {
                PendingLoad r = s_pending[0];
                if (outsideFrameOnly && !r.outsideFrame)
                    return;
                if (r.operation != null && !r.operation.allowSceneActivation)
                {
                    r.operation.m_progress = 0.9f;
                    return;
                }
                s_pending.RemoveAt(0);
                Switch(r);
            }
        }

        static void Switch(PendingLoad r)
        {
            KeyValuePair<string, Action> entry = s_buildList[r.index];
            Engine.UnloadSceneObjects();
            s_active = new Scene { m_name = entry.Key };
            Engine.Build(entry.Value ?? (() => { }), false, true);
            if (r.operation != null)
            {
                r.operation.m_progress = 1f;
                r.operation.m_isDone = true;
            }
        }

        internal static void Clear()
        {
            s_buildList.Clear();
            s_pending.Clear();
            s_active = new Scene();
        }
    }
}
