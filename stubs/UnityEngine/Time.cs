// Stand-in for the Unity engine: Time, driven by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Internal here; Unity's Time.frameCount is public.
        /// </summary>
        internal static int frameCount { get; set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
