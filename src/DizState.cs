/*
 * Stun state: p[0] gives the duration in seconds, counted down each Update until the role returns
 * to Idle. A dizzy effect follows the model from the start and is flagged for removal on exit.
 */
using UnityEngine;

public class DizState : ActionState
{
    public DizState(Role role) : base(role)
    {

    }

    public float count;
    EffectHandler_Follow effectHandler;

    public override void OnStart(params object[] p)
    {
        // p[0] must be a boxed float; a boxed int would throw InvalidCastException on unboxing.
        count = (float)p[0];

        role.Animator.CrossFadeInFixedTime("Diz", 0.15f);

        effectHandler = (EffectHandler_Follow)BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_Diz", role.Model);
        effectHandler.Node = role.Model.transform;
    }

  
    public override void Update()
    {
        base.Update();

        count -= Time.deltaTime;

        if (count <= 0)
        {
            role.SetState(eActionState.Idle);
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        if (effectHandler != null)
            effectHandler.IsRemoved = true;
    }

}
