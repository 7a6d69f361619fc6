// Stand-in for the Unity engine: UnityEngine.Rendering. The scripts import the namespace but name
// none of its members; nothing is rendered here, so the one type it holds has no values.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
    }
}
