// Stand-in for Firebase (Firebase.FirebaseApp, Firebase.DependencyStatus): the dependency check
// always finds everything it needs.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available = 0,
        UnavailableOther = 1
    }

    public static class FirebaseApp
    {
        /// <summary>
        /// An already finished task answering Available; continuations run as they would on a
        /// finished task (ContinueWith queues them on the task scheduler).
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
