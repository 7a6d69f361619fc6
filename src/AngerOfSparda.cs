/*
 * Fires a homing projectile at the living enemy farthest from the caster, dealing damage fixed at
 * cast time when the projectile's action runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngerOfSparda : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = null;
        float rangeMax = 0;

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
        foreach (Role role in roles)
        {
            if (role.CurrentState == eActionState.Dead) continue;

            float range = (role.Model.transform.position - Role.Model.transform.position).magnitude;

            // Strict comparison keeps the first of equally far enemies, and one at zero distance
            // is never picked because rangeMax starts at 0.
            if (range > rangeMax)
            {
                rangeMax = range;
                target = role;
            }
        }

        if (target != null && target.CurrentState != eActionState.Dead)
        {
            RangePrj prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform);

            // Pitches the projectile -45 degrees about X, relative to the caster's rotation.
            prj.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);
            prj.Speed = 9;
            prj.Target = target.Model.transform;

            // Damage is computed now and captured by the delegate, so stat changes during flight
            // do not alter it.
            float dmg = PlusDamage(float.Parse(Values[1]), float.Parse(Values[2]));
            prj.Action = prj.Action + delegate ()
            {
                target.OnDamage(Role, dmg);

                BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            };
        }
    }
}
