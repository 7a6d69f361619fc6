/*
 * Shoots a speed-7 projectile from one unit above the caster at its current target; when its
 * action runs, a still-living target takes attack-scaled damage and gets the Values[3] buff.
 */
using UnityEngine;

public class PoisonBullet : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target == null) return;

        RangePrj prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform.position + new Vector3(0, 1, 0), Role.Model.transform.rotation);
        prj.Speed = 7;
        prj.Target = Role.PropertyGroup.Target.Model.transform;
        prj.DestoryEffect = Config.HitVFX;
        prj.Action = prj.Action + delegate ()
        {
            if (target != null && target.CurrentState != eActionState.Dead)
            {
                // Read at impact, so stat changes during flight count: Values[1]=10, Attack 80,
                // AttackPerc 0.25, Values[2]=2 gives 10 + 80*1.25*2 = 210.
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
