/*
 * Passive that adds Values[0] armor at battle start and removes the same parsed amount when the
 * skill is cleared.
 */
using UnityEngine;

public class StoneSkin : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.PropertyGroup.AddProperty(PropertyType.Armor, float.Parse(Values[0]));
    }
    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.PropertyGroup.RemoveProperty(PropertyType.Armor, float.Parse(Values[0]));
    }

}
