/*
 * Lifesteal strike on a living target. It deals damage and heals the caster by that damage times
 * Values[2].
 */
using UnityEngine;

public class TearAttack : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        var target = Role.PropertyGroup.Target;

        if (target != null && target.CurrentState != eActionState.Dead)
        {
            // 技能伤害=该局该角色技能伤害参数+（角色攻击力*（1+当前攻击力百分比加成）*该局该角色技能伤害系数）
            float dmg = float.Parse(Values[0]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]);
            // For example, Values 10, 1 and 0.25 with Attack 20 and AttackPerc 0.5 give 10 +
            // 20*1.5*1 = 40 damage and a heal of 10. The heal uses the computed value before
            // OnDamage is called.
            float heal = dmg * float.Parse(Values[2]);
            target.OnDamage(Role, dmg);
            Role.OnHeal(heal);

            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model);

            HitVoice();
        }
    }
}
