/*
 * Variant of GroupFate that uses the same distinct-Class count but puts the chosen buff on every
 * opposing role, skipping any role that already holds that buff ID.
 */
using UnityEngine;

public class GroupFateTarget : GroupFate
{
    public override void OnBattleInit()
    {
        int level = CheckLevel();
        if (level >= 0)
        {
            var targetRoles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp);
            foreach (var item in targetRoles)
            {
                if (!item.SkillGroup.ContainsBuff(values[level].value))
                {
                    var buff = BaseBuff.CreateBuff(values[level].value);
                    item.AddBuff(buff);
                }
            }
        }
    }
}
