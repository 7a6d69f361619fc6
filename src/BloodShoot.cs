/*
 * Shoots a projectile from one unit above the caster at its current target; when the projectile's
 * action runs, a still-living target takes attack-scaled damage and the Values[3] buff.
 */
using UnityEngine;

public class BloodShoot : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target == null) return;

        RangePrj prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform.position + new Vector3(0, 1, 0), Role.Model.transform.rotation);
        prj.Speed = 9;
        prj.Target = Role.PropertyGroup.Target.Model.transform;
        prj.DestoryEffect = Config.HitVFX;
        prj.Action = prj.Action + delegate ()
        {
            // Rechecks death because the target may die while the projectile is in flight.
            if (target != null && target.CurrentState != eActionState.Dead)
            {

                // Computed at impact with current stats: Values[1]=50, Attack 100, AttackPerc 0.2,
                // Values[2]=1.5 gives 50 + 100*1.2*1.5 = 230.
                float value = (float.Parse(Values[1]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[2]));
                target.OnDamage(Role, value);

                BaseBuff buff = BaseBuff.CreateBuff(Values[3]);
                target.AddBuff(buff);

                BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            }
        };
    }
}
