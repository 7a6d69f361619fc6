/*
 * Team synergy skill. Each semicolon-separated config entry pairs a key (a team-count threshold)
 * with a value (a buff ID). At battle start it counts distinct Classes among friendly roles that
 * carry this same skill, and the caster's own Class is included. It then grants the caster the
 * buff of the last entry whose threshold is met.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupFate : BaseSkill
{
	protected List<Int2StringPair> values;

    public override void InitSkill(Role role, SkillCfg config)
    {
        base.InitSkill(role, config);

        values = new List<Int2StringPair>();
        foreach (var item in config.Values.Split(';'))
        {
            values.Add(new Int2StringPair(item));
        }
    }

    public override void OnBattleInit()
    {
        int level = CheckLevel();
        if (level >= 0)
        {
            var buff = BaseBuff.CreateBuff(values[level].value);
            Role.AddBuff(buff);
        }
    }

    protected int CheckLevel()
    {
        int teamCount = 1;
        int valueLevel = -1;
        List<string> classes = new List<string> { Role.Config.Class };

        List<Role> friendRoles = BattleMono.GetSystem<BaseBattleLogic>().GetFriendRoles(Role.Camp);
        foreach (var item in friendRoles)
        {
            // Each Class counts once, so duplicates of one character add nothing; the caster's own
            // Class is already counted.
            if (!classes.Contains(item.Config.Class)
                && item.SkillGroup.ContainsSkill(Config.ID))
            {
                classes.Add(item.Config.Class);
                teamCount++;
            }
        }

        // The last index whose key is at most the count wins. With keys [2,4], a count of 3 gives
        // index 0, 5 gives 1, and 1 gives -1, which means no buff. Keys are expected in ascending
        // order.
        for (int i = 0; i < values.Count; i++)
        {
            if (teamCount >= values[i].key)
            {
                valueLevel = i;
            }
        }

        return valueLevel;
    }
}
