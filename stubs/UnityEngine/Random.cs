// Stand-in for the Unity engine: Random, a seeded xorshift128 generator shared by all callers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The generator's whole state; saving and restoring it replays the same numbers.
        [Serializable]
        public struct State
        {
            internal uint s0;
            internal uint s1;
            internal uint s2;
            internal uint s3;

            public override bool Equals(object obj)
            {
                return obj is State o && s0 == o.s0 && s1 == o.s1 && s2 == o.s2 && s3 == o.s3;
            }

            // Made from the contents only, so equal states hash alike in every run.
            public override int GetHashCode()
            {
                unchecked
                {
                    return (int)(((s0 * 397u ^ s1) * 397u ^ s2) * 397u ^ s3);
                }
            }
        }

        static State s_state = Seeded((int)DateTime.Now.Ticks ^ Environment.TickCount);

        public static State state
        {
            get { return s_state; }
            set { s_state = value; }
        }

        public static void InitState(int seed)
        {
            s_state = Seeded(seed);
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; }
        }

        // In [min, max], both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // In [min, max), max excluded; min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return (int)(min + Next() % ((long)max - min));
        }

        static State Seeded(int seed)
        {
            State s;
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }

        static uint Next()
        {
            uint t = s_state.s0 ^ (s_state.s0 << 11);
            s_state.s0 = s_state.s1;
            s_state.s1 = s_state.s2;
            s_state.s2 = s_state.s3;
            s_state.s3 = s_state.s3 ^ (s_state.s3 >> 19) ^ t ^ (t >> 8);
            return s_state.s3;
        }
    }
}
