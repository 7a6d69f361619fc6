/*
 * Deals attack-scaled damage to the living current target and drains Values[2] from its Power.
 */
using UnityEngine;

public class DangerTail : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            // Values[0]=20, Values[1]=2, Attack 50, AttackPerc 0.1 gives 20 + 2*50*1.1 = 130.
            float value = float.Parse(Values[0]) + (float.Parse(Values[1]) * Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)));

            target.OnDamage(Role, value);
            target.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, float.Parse(Values[2]));

            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, target.Model);
            HitVoice();
        }
    }
}
