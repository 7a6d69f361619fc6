/*
 * Throws a homing projectile at the enemy with the highest current health; when its action runs,
 * that enemy is stunned for Values[3] seconds and takes damage fixed at cast time.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingKunai : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = null;
        float maxHealth = 0;

        List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
        foreach (Role role in roles)
        {
            float value = role.PropertyGroup.DynamicPropertys[PropertyType.Health];

            // maxHealth starts at 0, so an enemy with zero health is never chosen, and strict
            // comparison keeps the first of equal ones.
            if (value > maxHealth)
            {
                maxHealth = value;
                target = role;
            }
        }

        if (target != null)
        {
            RangePrj prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform);

            prj.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);
            prj.Speed = 9;
            prj.Target = target.Model.transform;

            // Both values are captured by the delegate below, so later stat changes do not affect
            // the hit.
            float dmg = PlusDamage(float.Parse(Values[1]), float.Parse(Values[2]));
            float dizTime = float.Parse(Values[3]);
            prj.Action = prj.Action + delegate ()
            {
                target.SetState(eActionState.Diz, dizTime);
                target.OnDamage(Role, dmg);

                BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            };
        }
    }
}
