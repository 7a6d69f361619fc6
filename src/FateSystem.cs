/*
 * Groups battle roles by the fate tags on their skill group and applies fate effects when the
 * attack phase starts. Message observers registered in OnStart and removed in OnDestroy drive it.
 * Unit add and remove messages keep the player groups current, and entering the wait state clears
 * them. Entering attack rebuilds both camps' groups from the battle logic's role lists, then
 * applies each fate's highest reached tier. Every change is followed by a RefreshBattleFate
 * message. The player dictionary and PlayerFateList hold the same group objects and are cleared
 * and filled together.
 */
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;

public class FateSystem : Aspect, IStart, IDestroy
{
    /// <summary>
    /// Maps fate ID to its group for each camp. These are rebuilt from the role lists rather than
    /// patched per effect.
    /// </summary>
    private Dictionary<string, FateRoleGroup> m_playerFates = new Dictionary<string, FateRoleGroup>();
    private Dictionary<string, FateRoleGroup> m_enemyFates = new Dictionary<string, FateRoleGroup>();

    /// <summary>
    /// Holds the same groups as m_playerFates, in the order they were first created, and is exposed
    /// for display.
    /// </summary>
    private List<FateRoleGroup> m_playerFateList = new List<FateRoleGroup>();
    public List<FateRoleGroup> PlayerFateList => m_playerFateList;


    public void OnStart()
    {
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterWait", ObserverWaitStart);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterAttack", ObserverAttactStart);
        Singleton<MsgManager>.Instance.AddObserver("BattleAddUnit", ObserverAddUnit);
        Singleton<MsgManager>.Instance.AddObserver("BattleRemoveUnit", ObserverRemoveUnit);
    }

    public void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterWait", ObserverWaitStart);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterAttack", ObserverAttactStart);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleAddUnit", ObserverAddUnit);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleRemoveUnit", ObserverRemoveUnit);
    }

    private void ObserverAttactStart(object[] data)
    {
        // Both camps are rebuilt before any effect applies, so each tier check sees the full
        // current roster.
        RefreshFate(BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles, m_playerFates);
        RefreshFate(BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles, m_enemyFates);

        EffectFate(m_playerFates);
        EffectFate(m_enemyFates);

        Singleton<MsgManager>.Instance.SendMessage("RefreshBattleFate");
    }

    private void ObserverWaitStart(object[] data)
    {
        // Only player groups are cleared here; enemy groups are rebuilt at the next attack start.
        m_playerFates.Clear();
        m_playerFateList.Clear();
        Singleton<MsgManager>.Instance.SendMessage("RefreshBattleFate");
    }

    private void ObserverAddUnit(object[] data)
    {
        // data[0] is taken as the Role that joined. Player roles are added one at a time, while
        // enemy roles are only grouped at attack start.
        Role role = data[0] as Role;
        if (role.Camp == eCamp.Player)
        {
            AddRoleFate(role, m_playerFates);
            Singleton<MsgManager>.Instance.SendMessage("RefreshBattleFate");
        }
    }

    private void ObserverRemoveUnit(object[] data)
    {
        Role role = data[0] as Role;
        if (role.Camp == eCamp.Player)
        {
            // Removal rebuilds the player groups from the battle logic's PlayerRoles list rather
            // than subtracting this role.
            RefreshFate(BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles, m_playerFates);
            Singleton<MsgManager>.Instance.SendMessage("RefreshBattleFate");
        }
    }

    /// <summary>
    /// 刷新职业组
    /// </summary>
    /// <param name="roles"></param>
    /// <param name="fateDict"></param>
    private void RefreshFate(List<Role> roles, Dictionary<string, FateRoleGroup> fateDict)
    {
        fateDict.Clear();
        // A reference comparison identifies the player dictionary, whose ordered list must be
        // cleared in step with it.
        if (fateDict == m_playerFates)
        {
            m_playerFateList.Clear();
        }

        for (int i = 0; i < roles.Count; i++)
        {
            AddRoleFate(roles[i], fateDict);
        }
    }

    private void AddRoleFate(Role role, Dictionary<string, FateRoleGroup> fateDict)
    {
        // A role with several fates joins several groups. A group is created the first time its
        // fate ID is seen, and is then also appended to the player list if it belongs to the
        // player dictionary.
        for (int i = 0; i < role.SkillGroup.Fates.Count; i++)
        {
            string fate = role.SkillGroup.Fates[i];
            FateRoleGroup fateGroup;
            if (!fateDict.TryGetValue(fate, out fateGroup))
            {
                fateGroup = new FateRoleGroup(role.Camp, fate);
                fateDict.Add(fate, fateGroup);
                if (fateDict == m_playerFates)
                {
                    m_playerFateList.Add(fateGroup);
                }
            }

            fateGroup.AddRole(role);
        }
    }
    private void RemoveRoleFate(Role role, Dictionary<string, FateRoleGroup> fateDict)
    {
        for (int i = 0; i < role.SkillGroup.Fates.Count; i++)
        {
            string fate = role.SkillGroup.Fates[i];
            FateRoleGroup fateGroup;
            if (!fateDict.TryGetValue(fate, out fateGroup))
            {
                fateGroup = new FateRoleGroup(role.Camp, fate);
                fateDict.Add(fate, fateGroup);
                if (fateDict == m_playerFates)
                {
                    m_playerFateList.Add(fateGroup);
                }
            }

            fateGroup.AddRole(role);
        }
    }

    private void EffectFate(Dictionary<string, FateRoleGroup> fateDict)
    {
        // Tiers in EffectData are scanned from the last entry down, and only the first one met is
        // applied. E.g. with tier counts 2, 4, 6 and a group count of 5, the check fails at 6 and
        // applies the 4 tier. A group below every tier gets nothing.
        foreach (var key in fateDict.Keys)
        {
            FateRoleGroup fateGroup = fateDict[key];
            FateCfg fateCfg = ConfigManager.GetConfigByID<FateCfg>(key);
            for (int j = fateCfg.EffectData.Length - 1; j >= 0; j--)
            {
                FateEffectData data = fateCfg.EffectData[j];
                if (fateGroup.count >= data.count)
                {
                    EffectFate(data, fateGroup);
                    break;
                }
            }
        }
    }

    private void EffectFate(FateEffectData effectData, FateRoleGroup fateGroup)
    {
        // The Card tier gives a new buff instance to every role listed in the group. The Buff tier
        // gives one to each role GetTargetRoles returns for the group's camp, skipping roles that
        // already hold that buff ID.
        switch ((FateEffectType)effectData.fateEffectType)
        {
            //卡牌
            case FateEffectType.Card:
                for (int i = 0; i < fateGroup.roles.Count; i++)
                {
                    BaseBuff buff = BaseBuff.CreateBuff(effectData.data);
                    fateGroup.roles[i].AddBuff(buff);
                }

                break;
            //BUFF
            case FateEffectType.Buff:
                //buff效果加到玩家身上
                var targetRoles = BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(fateGroup.camp);
                foreach (var role in targetRoles)
                {
                    //role上没有，加了
                    if (!role.SkillGroup.ContainsBuff(effectData.data))
                    {
                        BaseBuff buff = BaseBuff.CreateBuff(effectData.data);
                        role.AddBuff(buff);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Collects the roles sharing one fate in one camp. count tallies distinct classes, not roles.
    /// </summary>
    public class FateRoleGroup
    {
        public eCamp camp;
        public string fate;
        public int count;
        public List<Role> roles;

        public FateRoleGroup(eCamp camp, string fate)
        {
            this.camp = camp;
            this.fate = fate;
            count = 0;
            roles = new List<Role>();
        }

        /// <summary>
        /// E.g. adding two roles of class A and then one of class B leaves roles.Count at 3 but
        /// count at 2; tier thresholds compare against count.
        /// </summary>
        public void AddRole(Role role)
        {
            //职业不一样才++
            if (!IsClassContainsInList(roles, role.Config.Class))
            {
                count++;
            }
            
            roles.Add(role);
        }

        private bool IsClassContainsInList(List<Role> list, string className)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Config.Class == className)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
