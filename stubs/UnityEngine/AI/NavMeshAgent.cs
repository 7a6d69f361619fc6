// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent. The scripts only hold a reference
// to one (path-finding is the game's own), so the agent has no members of its own.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
    }
}
