/*
 * Idle state that decides each frame whether the role fights or moves on. With a living target,
 * the role faces it and tries a skill first, then a basic attack; after an attack it picks a
 * target in range again. With no target or a dead one, it looks for a target in range. Whenever no
 * target is found, the role switches to Move. Meanwhile the animator's Speed value eases from its
 * starting value toward zero.
 */
using UnityEngine;

public class IdleState : ActionState
{
    public IdleState(Role role) : base(role)
    {
        state = eActionState.Idle;
    }

    float speed = 0;

    public override void OnStart(params object[] p)
    {
        // Reading Speed at start lets the blend continue from the previous state's value instead
        // of jumping to zero.
        speed = role.Animator.GetFloat("Speed");
        role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
   
    }

    public override void Update()
    {
        if (role.PropertyGroup.Target != null)
        {
            if (role.PropertyGroup.Target.CurrentState != eActionState.Dead)
            {
                role.Model.transform.LookAt(role.PropertyGroup.Target.Model.transform);

                if (CheckSkill())
                {
                    DoSkill();
                }
                else if (CheckAttack())
                {
                    DoAttack();

                    // The target is chosen again after every attack, so the role moves on once
                    // nothing is left in range.
                    role.PropertyGroup.Target = GetAttackTargetInRange();

                    if (role.PropertyGroup.Target == null)
                    {
                        role.SetState(eActionState.Move);

                    }

                }

            }
            else
            {
                role.PropertyGroup.Target = GetAttackTargetInRange();

                if (role.PropertyGroup.Target == null)
                {
                   role.SetState(eActionState.Move);
                }
            }

           
        }
        else
        {
            role.PropertyGroup.Target = GetAttackTargetInRange();

            if (role.PropertyGroup.Target == null)
            {
                role.SetState(eActionState.Move);

            }
        }

        // Each frame takes a 10*dt share of the gap: at 60 fps that is about 1/6, so 1 becomes
        // 0.83, then 0.69. Mathf.Lerp clamps its factor, so any frame longer than 0.1 s sets speed
        // straight to 0.
        speed = Mathf.Lerp(speed, 0, 10 * Time.deltaTime);

        role.Animator.SetFloat("Speed", speed);
    }
}
