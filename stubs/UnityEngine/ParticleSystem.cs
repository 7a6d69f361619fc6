// Stand-in for the Unity engine: ParticleSystem. No particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>Removes the live particles; there are never any.</summary>
        public void Clear()
        {
        }
    }
}
