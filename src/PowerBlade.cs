/*
 * Passive that, each time the owner's Attack skill starts its action, drains Values[0] Power from
 * the current target if it is alive; the hook is added at battle init and removed on clear.
 */
using UnityEngine;

public class PowerBlade : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionStart += Action;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionStart -= Action;
    }

    private void Action()
    {
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            target.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, float.Parse(Values[0]));
        }
    }
}
