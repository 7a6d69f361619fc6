/*
 * Active attack skill: it starts the "Attack" animation and waits for the animation's
 * "AttackPoint" callback before the hit logic runs.
 */
using UnityEngine;

public class AttackSkill : BaseSkill
{
    public AttackSkill()
    {
        SkillType = global::SkillType.active;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();

        Role.Animator.CrossFadeInFixedTime("Attack", 0.1f);
        Role.AnimCall["AttackPoint"] += OnSkillActive;
    }

    public override void OnSkillActive()
    {
        base.OnSkillActive();
        // Unsubscribing here means each OnSkillStart triggers at most one activation.
        Role.AnimCall["AttackPoint"] -= OnSkillActive;

        CallVoice();

        // Higher attack speed shortens the cooldown. For example, AttackSpeed 50 gives 500/250 = 2
        // and AttackSpeed 300 gives 1.
        CoolDown = 500 / (Role.GetProperty(PropertyType.AttackSpeed) + 200f);
    }

}
