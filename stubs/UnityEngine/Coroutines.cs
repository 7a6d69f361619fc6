// Stand-in for the Unity engine: coroutines (Coroutine, YieldInstruction, WaitForSeconds) and
// their scheduler, resumed once per frame by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        // What the routine waits for after its last step.
        internal int m_waitFrame;
        internal float m_waitUntil;
        internal Coroutine m_waitCoroutine;
        internal AsyncOperation m_waitOperation;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
            s_running.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running)
            {
                if (ReferenceEquals(co.m_owner, owner))
                    co.m_done = true;
            }
        }

        /// <summary>Resumes every routine whose wait is over (step 5 of a frame).</summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done)
                    continue;
                if (Object.IsDead(co.m_owner))
                {
                    co.m_done = true;
                    continue;
                }
                if (Time.frameCount <= co.m_waitFrame || Time.time < co.m_waitUntil)
                    continue;
                if (co.m_waitCoroutine != null && !co.m_waitCoroutine.m_done)
                    continue;
                if (co.m_waitOperation != null && !co.m_waitOperation.isDone)
                    continue;
                Advance(co);
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void Clear()
        {
            s_running.Clear();
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                // The exception ends the routine and is printed to standard output, where Unity
                // logs it as an error in its console.
                Console.Out.WriteLine(e);
                more = false;
            }
            if (!more || co.m_done)
            {
                co.m_done = true;
                return;
            }
            object current = co.m_routine.Current;
            co.m_waitFrame = Time.frameCount;
            co.m_waitUntil = 0f;
            co.m_waitCoroutine = null;
            co.m_waitOperation = null;
            if (current is WaitForSeconds wait)
                co.m_waitUntil = Time.time + wait.m_Seconds;
            else if (current is Coroutine inner)
                co.m_waitCoroutine = inner;
            else if (current is IEnumerator nested)
                co.m_waitCoroutine = Start(co.m_owner, nested);
            else if (current is AsyncOperation op)
                co.m_waitOperation = op;
        }
    }
}
