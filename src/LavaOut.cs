/*
 * Passive that hooks the role's attack skill ActionActive event at battle start and unhooks it on
 * clear. Each hit on a living target adds the Values[2] buff or stacks it, then deals damage that
 * grows with the stack count.
 */
using UnityEngine;

public class LavaOut : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionActive += Active;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionActive -= Active;
    }

    void Active()
    {
        var target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            var cfg = ConfigManager.GetConfigByID<BuffCfg>(Values[2]);

            BaseBuff buff = target.SkillGroup.GetBuffByClass(cfg.Class);
            int stackCount;
            if (buff != null)
            {
                // An existing buff of the same class is treated as a LavaBuff. Stacking raises
                // sCount and restarts its timer.
                var lavaBuff = (LavaBuff)buff;
                lavaBuff.sCount++;
                lavaBuff.ResetTime();
                stackCount = lavaBuff.sCount;
            }
            else
            {
                buff = BaseBuff.CreateBuff(Values[2]);
                target.AddBuff(buff);

                stackCount = 1;
            }
            // 技能伤害=该局该角色技能伤害参数+（角色攻击力*（1+当前攻击力百分比加成）*该局该角色技能伤害系数）
            float dmg = float.Parse(Values[0]) * stackCount;
            var sum = Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]);

            // Damage is Values[0] per stack, capped at Attack*(1+AttackPerc)*Values[1]. For
            // example, 10 per stack with 3 stacks is 30, but a cap of 25 limits it to 25.
            if (dmg >= sum)
            {
                dmg = sum;
            }
            target.OnDamage(Role, dmg);
        }
    }
}
