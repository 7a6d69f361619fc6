/*
 * Action skill that runs base activation, then hits a living target with damage from PlusDamage
 * using Values[0] and Values[1]. It then adds the Values[2] buff to the target and plays the hit
 * effect.
 */
using UnityEngine;

public class PowerStrike : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        var target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            float dmg = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
            target.OnDamage(this.Role, dmg);

            var buff = BaseBuff.CreateBuff(Values[2]);
            target.AddBuff(buff);

            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, this.Role.PropertyGroup.Target.Model);
        }
    }
}
