/*
 * Delays a role after OnStart, then switches it to Idle once Update has counted role.StartDelay
 * frames. A delay of 0 or 1 switches on the first Update.
 */
using UnityEngine;

public class PrepareState : ActionState
{
    private int delayCounter;
    public PrepareState(Role role) : base(role)
    {
        state = eActionState.Idle;
    }

    public override void OnStart(params object[] p)
    {
        delayCounter = 0;
    }

    public override void Update()
    {
        delayCounter += 1;
        if (delayCounter >= role.StartDelay)
        {
            role.SetState(eActionState.Idle);
        }
    }
}
