/*
 * Holds a role still. OnStart fades the animator to "Ground", enables the model's capsule collider
 * and releases the role from MapSystem. Update eases the animator's Speed to zero, and OnExit
 * binds the role back.
 */
using UnityEngine;

public class WaitState : ActionState
{
    private float speed = 0;
    public WaitState(Role role) : base(role)
    {
        state = eActionState.Wait;
    }

    public override void OnStart(params object[] p)
    {
        if (this.role.Animator != null)
        {
            speed = role.Animator.GetFloat("Speed");
            this.role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
        }
        if(this.role.Model != null)
        {
            this.role.Model.GetComponent<CapsuleCollider>().enabled = true;
        }
        BattleMono.GetSystem<MapSystem>().ReleaseRole(role);
    }

    public override void Update()
    {
        // Each frame removes 5 × deltaTime of the remaining speed. For example, at 0.02 s a speed
        // of 1 drops to 0.9.
        speed = Mathf.Lerp(speed, 0, 5.0f * Time.deltaTime);
        if (this.role.Animator != null)
        {
            this.role.Animator.SetFloat("Speed", speed);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        BattleMono.GetSystem<MapSystem>().BindRole(role);
    }
}
