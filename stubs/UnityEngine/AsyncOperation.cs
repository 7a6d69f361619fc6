// Stand-in for the Unity engine: AsyncOperation of SceneManager.LoadSceneAsync.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;

        public float progress
        {
            get { return m_progress; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        /// <summary>While false the load stops at progress 0.9 and the scene does not switch.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
