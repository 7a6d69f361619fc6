/*
 * Hits every living enemy within Values[3] of the caster for attack-scaled damage and drains
 * Values[2] Power from each, playing the hit voice once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CycloneChop : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        float value = (float.Parse(Values[0]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]));
        float cost = float.Parse(Values[2]);
        float range = float.Parse(Values[3]);

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
        foreach (Role role in roles)
        {
            if (role.CurrentState == eActionState.Dead) continue;
            // Enemies exactly at the radius are still hit; the damage value was computed once
            // before the loop.
            if ((role.Model.transform.position - Role.Model.transform.position).magnitude > range) continue;

            role.OnDamage(Role, value);
            role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, cost);

            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, role.Model);
        }

        HitVoice();
    }
}
