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

        /// <summary>Nothing is heard.</summary>
        public void Play()
        {
        }

        /// <summary>Nothing is heard and a one-shot does not change the source's state.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
