/*
 * Heals the living ally with the lowest current-to-maximum health ratio by a flat Values[0], with
 * effect and voice.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealLight : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = null;
        float rate = 1;

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetFriendRoles(Role.Camp);
        foreach (Role role in roles)
        {
            if (role.CurrentState == eActionState.Dead) continue;

            float value = role.PropertyGroup.DynamicPropertys[PropertyType.Health] / role.GetProperty(PropertyType.Health);
            // rate starts at 1 and ties use <=, so a full-health ally can be chosen and the later
            // of equal ratios wins; 40/100 beats 30/60.
            if (value <= rate)
            {
                target = role;
                rate = value;
            }
        }

        if (target != null)
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model);
            target.PropertyGroup.AddPropertyDynamic(PropertyType.Health, float.Parse(Values[0]));

            HitVoice();
        }
    }
}
