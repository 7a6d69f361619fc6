// Stand-in for the Unity engine: UnityEngine.Rendering. The scripts import the namespace; nothing
// is rendered here, so it only holds the renderer's shadow setting.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly,
    }
}
