/*
 * Plays a burst on the caster, then stuns for Values[3] seconds and damages every living enemy
 * within Values[2] of the caster.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathWave : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, Role.Model);

        // Damage, radius and stun time are parsed once and shared by all enemies hit; the voice
        // plays once before the loop.
        float value = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
        float dis = float.Parse(Values[2]);
        float diz = float.Parse(Values[3]);
        HitVoice();

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
        foreach (Role role in roles)
        {
            if (role.CurrentState == eActionState.Dead) continue;
            if ((role.Model.transform.position - Role.Model.transform.position).magnitude > dis) continue;

            role.SetState(eActionState.Diz, diz);
            role.OnDamage(Role, value);
        }
    }
}
