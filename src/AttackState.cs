/*
 * Attack state: on start the role's model turns to face its current target, and an "ActionDone"
 * message returns the role to Idle.
 */
using UnityEngine;

public class AttackState : ActionState
{
    public AttackState(Role role) : base(role)
    {
        state = eActionState.Attack;
    }

    public override void OnStart(params object[] p)
    {
        role.Model.transform.LookAt(role.PropertyGroup.Target.Model.transform);
   
    }

    public override void OnMsg(params object[] p)
    {

        // p[0] must be a string; any other message leaves the state unchanged.
        string msg = (string)p[0];

        if (msg == "ActionDone")
        {
            role.SetState(eActionState.Idle);
        }
    }
}
