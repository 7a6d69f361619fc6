/*
 * Owns a role's skills and buffs: the normal attack and an optional power skill built from
 * RoleCfg, lists of static skills, dynamic skills and buffs, and the role's fate ids copied from
 * config. Update ticks every skill, then ticks the buffs while dropping those flagged IsRemoved.
 * Clear runs every skill's clear hook, clears each buff, and empties the dynamic skill and buff
 * lists. Lookups search their list in order and return the first match by Id, config Class or
 * config Group.
 */
using System.Collections.Generic;

public class SkillGroup
{
    private Role Role { get; }
    public BaseSkill Attack { get; }
    public BaseSkill Power { get; }

    protected List<BaseSkill> m_skills;
    protected List<BaseSkill> m_dynamicSkills;

    protected List<BaseBuff> m_buffs;
    protected List<string> m_fates;
    public List<string> Fates => m_fates;

    public SkillGroup(Role role)
    {
        Role = role;
        m_dynamicSkills = new List<BaseSkill>();
        m_skills = new List<BaseSkill>();
        m_buffs = new List<BaseBuff>();
        m_fates = new List<string>();
        //生成普通攻击
        Attack = BaseSkill.CreateSkill(role, role.Config.AttackSkill);
        string powerSkill = role.Config.PowerSkill;
        if (powerSkill != "0")
        {
            Power = BaseSkill.CreateSkill(role, powerSkill);
        }

        // The fate ids are copied into the group's own list, so changes through Fates don't touch
        // the config array.
        for(int i = 0; i < role.Config.Fates.Length; i++)
        {
            m_fates.Add(role.Config.Fates[i]);
        }
    }
    /// <summary>
    /// 战斗开始时 技能拿属性 
    /// </summary>
    public void OnBattleStart()
    {
        // Only Power and the static skills get OnBattleInit; Attack and the dynamic skills are not
        // called here.
        Power?.OnBattleInit();
       for(int i=0;i<m_skills.Count; i++)
        {
            m_skills[i].OnBattleInit();
        }
    }

    public void Clear()
    {
        Attack.OnSkillClear();
        Power?.OnSkillClear();
        for (int i = 0; i < m_skills.Count; i++)
        {
            m_skills[i].OnSkillClear();
        }
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            m_dynamicSkills[i].OnSkillClear();
        }
        // Dynamic skills and buffs are dropped after clearing, so a cleared buff is not found (and
        // cleared again) by the next AddBuff; static skills stay in their list.
        m_dynamicSkills.Clear();
        for (int i = 0; i < m_buffs.Count; i++)
        {
            m_buffs[i].Clear();
        }
        m_buffs.Clear();
    }

    public bool ContainsSkill(string id)
    {
        for (int i = 0; i < m_skills.Count; i++)
        {
            if (m_skills[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }

    public bool ContainsSkillDynamic(string id)
    {
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            if (m_dynamicSkills[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }
    public BaseSkill GetSkillDynamic(string id)
    {
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            // This lookup matches Config.Class, while ContainsSkillDynamic matches Id.
            if (m_dynamicSkills[i].Config.Class == id)
            {
                return m_dynamicSkills[i];
            }
        }
        return null;
    }

    public BaseBuff GetBuffByClass(string id)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (m_buffs[i].Config.Class == id)
            {
                return m_buffs[i];
            }
        }
        return null;
    }

    public BaseBuff GetBuffByGroup( string id)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (m_buffs[i].Config.Group == id)
            {
                return m_buffs[i];
            }
        }
        return null;
    }


    public void AddBuff(BaseBuff buff)
    {
        // There is no duplicate check here; Role.AddBuff clears any buff in the same group before
        // calling this.
        m_buffs.Add(buff);
    }

    public bool ContainsBuff(string id)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (m_buffs[i].ID == id)
            {
                return true;
            }
        }
        return false;
    }

    public void Update()
    {
        Attack.Update();
        Power?.Update();
        for (int i = 0; i < m_skills.Count; i++)
        {
            m_skills[i].Update();
        }
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            m_dynamicSkills[i].Update();
        }
        // Removed buffs are swap-removed: the last buff fills the slot, and i-- makes the loop
        // check that slot again. [A, B(removed), C] at i = 1 becomes [A, C] and revisits index 1
        // for C; buff order is not kept.
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (m_buffs[i].IsRemoved)
            {
                m_buffs[i--] = m_buffs[m_buffs.Count - 1];
                m_buffs.RemoveAt(m_buffs.Count - 1);
            }
            else
            {
                m_buffs[i].Update();
            }
        }
    }
}
