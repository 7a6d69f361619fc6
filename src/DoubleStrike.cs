/*
 * Active skill built on BaseSkill directly: every "AttackPoint" event during its animation deals
 * attack-scaled damage to the living current target, and "ActionDone" or clearing the skill
 * unhooks both handlers.
 */
using UnityEngine;

public class DoubleStrike : BaseSkill
{
    public DoubleStrike() : base()
    {
        SkillType = SkillType.active;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();

        Role.Animator.CrossFadeInFixedTime("Skill", 0.15f);
        Role.AnimCall["AttackPoint"] += OnSkillActive;

        Role.AnimCall["ActionDone"] += EndSkill;
    }

    /// <summary>
    /// Not unhooked here, so each AttackPoint before ActionDone runs it again, each time removing
    /// 100 Power and resetting the cooldown.
    /// </summary>
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            float value = (float.Parse(Values[0]) + float.Parse(Values[1]) * Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)));
            target.OnDamage(Role, value);

            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, target.Model);
            HitVoice();
        }
        
        Role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, 100);

        CoolDown = Config.CoolDown;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.AnimCall["AttackPoint"] -= OnSkillActive;

        Role.AnimCall["ActionDone"] -= EndSkill;
    }

    /// <summary>
    /// Runs at animation end so neither handler stays subscribed into the next cast.
    /// </summary>
    private void EndSkill()
    {
        Role.AnimCall["AttackPoint"] -= OnSkillActive;
        Role.AnimCall["ActionDone"] -= EndSkill;
    }
}
