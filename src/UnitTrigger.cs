/*
 * Relays physics trigger entries: on OnTriggerEnter it passes the entering Collider as msg[0] to
 * delMessage. TriggerType lets handlers tell role triggers apart from others.
 */
using UnityEngine;

public class UnitTrigger : MonoBehaviour
{
    public eTriggerType TriggerType;

    public MsgHandler delMessage;

    private void OnTriggerEnter(Collider other)
    {
        delMessage?.Invoke(new object[]
        {
            other
        });
    }
}
