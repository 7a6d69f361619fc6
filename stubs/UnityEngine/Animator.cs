// Stand-in for the Unity engine: Animator. Its states are declared as text (see `states`); a
// state plays once for its length and holds, and its events call methods on the behaviours of
// the Animator's GameObject, as Unity's animation events do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name)
        {
            return m_name != null && m_name == name;
        }
    }

    public class Animator : Behaviour
    {
        sealed class State
        {
            public string name;
            public float length;
            public readonly List<AnimEvent> events = new List<AnimEvent>();
        }

        sealed class AnimEvent
        {
            public string method;
            public string argument;
            public float time;
        }

        static readonly Dictionary<string, State[]> s_parsed = new Dictionary<string, State[]>();

        [SerializeField]
        string m_states = "";
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        State m_current;
        float m_time;
        int m_fired;        // events of the current state already fired (they are kept in time order)
        int m_playCount;

        /// <summary>
        /// Stand-in extra: the states, separated by '|', each `Name length event event ...` with
        /// events `method:argument@time` (or `method@time`). The first state is the default one.
        /// </summary>
        public string states
        {
            get { return m_states; }
            set
            {
                m_states = value ?? "";
                m_current = null;
            }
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

        /// <summary>(Re)starts the named state at time 0; an unknown name is ignored.</summary>
        void Play(string stateName)
        {
            foreach (State s in Parse(m_states))
            {
                if (s.name == stateName)
                {
                    Begin(s);
                    return;
                }
            }
        }

        /// <summary>Switches at once: the transition is not blended.</summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current();
            return new AnimatorStateInfo { m_name = s?.name };
        }

        State Current()
        {
            if (m_current == null)
            {
                State[] all = Parse(m_states);
                if (all.Length > 0)
                    Begin(all[0]);
            }
            return m_current;
        }

        void Begin(State s)
        {
            m_current = s;
            m_time = 0f;
            m_fired = 0;
            m_playCount++;
        }

        /// <summary>Moves the current state on and fires the events whose time has come.</summary>
        internal void Advance(float deltaTime)
        {
            State s = Current();
            if (s == null)
                return;
            m_time = Mathf.Min(m_time + deltaTime, s.length);
            int play = m_playCount;
            while (m_fired < s.events.Count && s.events[m_fired].time <= m_time)
            {
                AnimEvent e = s.events[m_fired++];
                Fire(e);
                // An event that starts another state (or restarts this one) ends this pass.
                if (play != m_playCount || m_destroyed)
                    return;
            }
        }

        void Fire(AnimEvent e)
        {
            foreach (Component c in gameObject.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed)
                    continue;
                MethodInfo m = Messages.Find(c.GetType(), e.method, e.argument == null ? 0 : 1)
                    ?? Messages.Find(c.GetType(), e.method, e.argument == null ? 1 : 0);
                if (m == null)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                Messages.Invoke(c, m, ps.Length == 0 ? null : new[] { Argument(e.argument, ps[0].ParameterType) });
            }
        }

        static object Argument(string text, Type type)
        {
            if (type == typeof(string))
                return text ?? "";
            if (type == typeof(int))
                return text == null ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float))
                return text == null ? 0f : float.Parse(text, CultureInfo.InvariantCulture);
            return null;
        }

        static State[] Parse(string text)
        {
            if (s_parsed.TryGetValue(text, out State[] parsed))
                return parsed;
            List<State> list = new List<State>();
            foreach (string part in text.Split('|'))
            {
                string[] words = part.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                State s = new State { name = words[0] };
                s.length = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0f;
                for (int i = 2; i < words.Length; i++)
                {
                    int at = words[i].LastIndexOf('@');
                    string call = at < 0 ? words[i] : words[i].Substring(0, at);
                    int colon = call.IndexOf(':');
                    s.events.Add(new AnimEvent
                    {
                        method = colon < 0 ? call : call.Substring(0, colon),
                        argument = colon < 0 ? null : call.Substring(colon + 1),
                        time = at < 0 ? 0f : float.Parse(words[i].Substring(at + 1), CultureInfo.InvariantCulture),
                    });
                }
                List<AnimEvent> inOrder = s.events.OrderBy(e => e.time).ToList();
                s.events.Clear();
                s.events.AddRange(inOrder);
                list.Add(s);
            }
            parsed = list.ToArray();
            s_parsed[text] = parsed;
            return parsed;
        }
    }
}
