/*
 * Base for active skills: starting plays the "Skill" animation with a 0.15-second crossfade and
 * waits for its "AttackPoint" event, which runs OnSkillActive once to unhook itself, spend 100
 * Power and start the cooldown.
 */
using UnityEngine;

public class ActionSkill : BaseSkill
{
    public ActionSkill() : base()
    {
        SkillType = SkillType.active;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();

        Role.Animator.CrossFadeInFixedTime("Skill", 0.15f);
        Role.AnimCall["AttackPoint"] += OnSkillActive;
    }

    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role.AnimCall["AttackPoint"] -= OnSkillActive;

        Role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, 100);

        CoolDown = Config.CoolDown;
    }
}
