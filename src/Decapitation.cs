/*
 * Locks its target when the skill starts and strikes it at the attack point; a kill refunds the
 * 100 Power and clears the cooldown, otherwise a call effect and voice play.
 */
using UnityEngine;

public class Decapitation : ActionSkill
{
    private Role m_target;
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        // Captured here so the blow lands on the target chosen at cast start even if the current
        // target changes before the attack point.
        m_target = Role.PropertyGroup.Target;
        // UI部分报错：目标模型可能会被Destroy！！！
        if (m_target != null && m_target.Model == null)
        {
            m_target = null;
        }
    }

    public override void OnSkillActive()
    {
        // Performs ActionSkill.OnSkillActive's unhook, Power cost and cooldown itself without
        // calling it, so the kill branch can reverse the cost and cooldown afterwards.
        Role.AnimCall["AttackPoint"] -= OnSkillActive;

        Role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, 100);

        CoolDown = Config.CoolDown;

        if (m_target == null || m_target.CurrentState == eActionState.Dead) return;

        float value = (float.Parse(Values[0]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]));
        m_target.OnDamage(Role, value);

        if (m_target.CurrentState == eActionState.Dead)
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, m_target.Model);
            HitVoice();
            Role.PropertyGroup.AddPropertyDynamic(PropertyType.Power, 100);
            CoolDown = 0;
        }
        else
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(CallVFX, m_target.Model);
            CallVoice();
        }
    }
}
