/*
 * Buffs the caster plus up to Values[0] other randomly chosen allies with the buff configured by
 * Values[1].
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleRoar : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        // Copies the friend list so that removing the caster and the picked allies leaves the
        // battle logic's list untouched.
        List<Role> friends = new List<Role>(BattleMono.GetSystem<BaseBattleLogic>().GetFriendRoles(Role.Camp));

        if (friends.Contains(Role))
        {
            friends.Remove(Role);
        }

        List<Role> roles = new List<Role>();

        int count = int.Parse(Values[0]);

        if (friends.Count <= count)
        {
            roles = friends;
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                Role role = friends[Random.Range(0, friends.Count)];

                roles.Add(role);
                // Removing each pick prevents duplicates; for count 2 among 5 other allies, two
                // distinct allies plus the caster get buffs.
                friends.Remove(role);
            }
        }

        roles.Add(Role);

        foreach (Role role in roles)
        {
            BaseBuff buff = BaseBuff.CreateBuff(ConfigManager.GetConfigByID<BuffCfg>(Values[1]).ID);
            role.AddBuff(buff);
        }
    }
}
