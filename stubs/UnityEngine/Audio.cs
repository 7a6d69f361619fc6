// Stand-in for the Unity engine: audio. Nothing is heard; sources keep what they were told.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_clip;
        [SerializeField]
        bool m_Mute;
        bool m_isPlaying;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        /// <summary>Playing since Play() with a clip; the blank clips have no length to run out.</summary>
        public bool isPlaying
        {
            get { return m_isPlaying && m_clip != null; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        /// <summary>Nothing is heard and a one-shot does not change the source's state.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
