/*
 * Passes a string key to the assigned StrDelegate when AnimCall is invoked, and does nothing if
 * none is set.
 */
using UnityEngine;

public class AnimCaller : MonoBehaviour
{
    public StrDelegate StrDelegate;
    public void AnimCall(string key)
    {
        StrDelegate?.Invoke(key);
    }

}
