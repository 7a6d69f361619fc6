/*
 * Plays the hit voice, then gives the Values[1] buff to up to Values[0] random distinct allies,
 * preferring living injured ones.
 */
using System.Collections.Generic;
using UnityEngine;

// 自然之力：随机对N名我方单位造成一个【祝福】
public class NaturalWill : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        HitVoice();

        List<Role> roles = new List<Role>();
        foreach (var role in BattleMono.GetSystem<BaseBattleLogic>().GetFriendRoles(Role.Camp))
        {
            if (role.CurrentState != eActionState.Dead && role.GetPropertyDynamic(PropertyType.Health) < role.GetProperty(PropertyType.Health))
            {
                roles.Add(role);
            }
        }
        if (roles.Count <= 0)
        {
            // With no living injured ally, falls back to every friend, including dead or
            // full-health ones.
            roles = new List<Role>(BattleMono.GetSystem<BaseBattleLogic>().GetFriendRoles(Role.Camp));
        }

        // With 3 injured allies and Values[0]=5, count is 3; removing each pick keeps choices
        // distinct.
        int count = Mathf.Min(roles.Count, int.Parse(Values[0]));
        for (int i = 0; i < count; i++)
        {
            if (roles.Count <= 0) break;

            Role role = roles[UnityEngine.Random.Range(0, roles.Count)];
            roles.Remove(role);
            BaseBuff buff = BaseBuff.CreateBuff(ConfigManager.GetConfigByID<BuffCfg>(Values[1]).ID);
            role.AddBuff(buff);
        }
    }
}
