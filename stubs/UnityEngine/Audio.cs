// Stand-in for the Unity engine: audio. Nothing is heard; sources keep what they were told.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_clip;
        [SerializeField]
        bool m_Mute;
        [SerializeField]
        bool m_Loop;
        [SerializeField]
        float m_Volume = 1f;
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

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>Playing from Play() until Stop(); the blank clips have no length to run out.</summary>
        public bool isPlaying
        {
            get { return m_isPlaying && m_clip != null; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }

        /// <summary>Nothing is heard and a one-shot does not change the source's state.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
