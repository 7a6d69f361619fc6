/*
 * Effect that moves to a node's position plus an offset each update and flags itself removed once
 * the node is gone; it has no timed expiry.
 */
using UnityEngine;

public class EffectHandler_Follow : EffectHandler
{
    public Vector3 Padding;
    public Transform Node;
    public override void OnUpdate()
    {
        if (Node == null)
        {
            m_isRemoved = true;
            return;
        };
        transform.position = Node.position + Padding;
    }
}
