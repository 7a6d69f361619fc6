// Stand-in for the Unity engine: ParticleSystem. No particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_isPlaying = true;

        public bool isPlaying
        {
            get { return m_isPlaying; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }

        /// <summary>Removes the live particles; there are none to remove.</summary>
        public void Clear()
        {
        }
    }
}
