/*
 * Forwards the animation-completion call to the linked LogoScene, which starts its delayed scene
 * change.
 */
using UnityEngine;
public class logoAnim : MonoBehaviour
{
    public LogoScene logoScene;

    public void OnAnimComplete()
    {
        logoScene.OnAnimComplete();
    }
}
