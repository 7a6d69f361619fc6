/*
 * Fires a speed-7 homing shell at the current target; when its action runs, every living enemy
 * within Values[3] of the target's position at that moment takes attack-scaled damage computed at
 * cast time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Howitzer : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target == null) return;

        RangePrj prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform);

        prj.Target = target.Model.transform;
        prj.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);
        prj.Speed = 7;

        float dmg = (float.Parse(Values[1]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[2]));
        float range = float.Parse(Values[3]);

        prj.Action = prj.Action + delegate ()
        {
            List<Role> roles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
            foreach (Role role in roles)
            {
                if (role.CurrentState != eActionState.Dead)
                {
                    // Distance is measured from the primary target's model, not from the
                    // projectile.
                    float dis = (role.Model.transform.position - target.Model.transform.position).magnitude;
                    if (dis <= range)
                    {
                        role.OnDamage(Role, dmg);
                    }
                }

                // Sits in the loop, so one hit effect spawns at the target's position for each
                // enemy in the list, dead or alive.
                BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, target.Model.transform.position, target.Model.transform.rotation);
            }

            HitVoice();
        };
    }
}
