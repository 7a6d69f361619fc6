/*
 * Plays the call effect on the caster and damages every living enemy within Values[2] of it by
 * PlusDamage of Values[0] and Values[1].
 */
using System.Collections.Generic;
using UnityEngine;

public class EarthFist : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        BattleMono.GetSystem<EffectSystem>().NewEffect(CallVFX, Role.Model);

        float value = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
        float dis = float.Parse(Values[2]);       

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
        foreach (Role role in roles)
        {
            if (role.CurrentState == eActionState.Dead) continue;
            if ((role.Model.transform.position - Role.Model.transform.position).magnitude <= dis)
            {
                role.OnDamage(Role, value);
            }
            
            // Inside the loop, so the hit voice plays once per living enemy visited, in range or
            // not.
            HitVoice();
        }
    }
}
