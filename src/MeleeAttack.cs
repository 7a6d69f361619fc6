/*
 * Melee attack: at the animation hit point it strikes a living target, spawns the hit effect and
 * raises ActionStart, then runs the base cooldown logic.
 */
using UnityEngine;

public class MeleeAttack : AttackSkill
{


    public override void OnSkillActive()
    {
        var target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            Role.AttackTarget(target);

            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, Role.PropertyGroup.Target.Model);
            HitVoice();

            ActionStart?.Invoke();
        }

        base.OnSkillActive();
    }
}
