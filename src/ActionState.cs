/*
 * Serves as the base for a role's per-state behaviour. Subclasses implement OnStart and may
 * override Update, OnExit and OnMsg, while shared helpers check and trigger the power skill and
 * the normal attack and pick enemies. The enemy list comes from BaseBattleLogic by camp: players
 * look at EnemyRoles, monsters at PlayerRoles, and any other camp throws. DoSkill and DoAttack
 * start the skill and then switch the role to the Attack state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色动作状态控制器
/// </summary>
public abstract class ActionState
{
    // 角色当前状态
    protected eActionState state;

    protected Role role;

    public ActionState(Role role)
    {
        this.role = role;
    }

    public abstract void OnStart(params object[] p);


    public virtual void Update() { }
    public virtual void OnExit() { }

    public virtual void OnMsg(params object[] p) { }

    protected bool CheckSkill()
    {
        // The power skill may only fire when it exists, is off cooldown, is of the active type and
        // the role's dynamic Power property has reached 100.
        if (role.SkillGroup.Power == null) return false;

        if (role.SkillGroup.Power.CoolDown > 0) return false;
        if (role.PropertyGroup.DynamicPropertys[PropertyType.Power] < 100) return false;
        if (role.SkillGroup.Power.SkillType != SkillType.active) return false;

        return true;
    }

    protected void DoSkill()
    {
        role.SkillGroup.Power.OnSkillStart();
        role.SetState(eActionState.Attack);
    }

    protected bool CheckAttack()
    {
        // A normal attack can only start from Idle or Move.
        if (role.CurrentState != eActionState.Idle && role.CurrentState != eActionState.Move)
            return false;

        if (role.SkillGroup.Attack.CoolDown > 0) return false;
        return true;
    }

    protected void DoAttack()
    {
        role.SkillGroup.Attack.OnSkillStart();

        role.SetState(eActionState.Attack);
    }

    /// <summary>
    /// 获取普通攻击距离内最近的敌人
    /// </summary>
    /// <returns></returns>
    protected Role GetAttackTargetInRange()
    {
        Role target = null;
        float minDis = float.MaxValue;
        float attackRange = role.GetProperty(PropertyType.AttackRange);
        // The range is squared so it can be compared with sqrMagnitude without a square root. For
        // example, range 3 becomes 9, so an enemy 2.5 units away (6.25) qualifies.
        attackRange *= attackRange;
        List<Role> enemys;

        switch (role.Camp)
        {
            case eCamp.Player:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles;
                break;
            case eCamp.Monster:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles;
                break;

            default: throw new System.Exception("类型报错");

        }

        foreach (var e in enemys)
        {
            // The first taunting enemy in list order is chosen whatever its distance, replacing
            // any earlier in-range pick and ending the scan.
            if (e.PropertyGroup.IsTaunt)
            {
                Debug.Log(TextManager.GetText(e.Config.Name) + "正在嘲讽,直接制定为目标");
                target = e;
                break;
            }

            Vector3 distanceVector = e.Model.transform.position - role.Model.transform.position;
            float distance = distanceVector.sqrMagnitude;
            if (distance < attackRange)
            {
                // Among in-range enemies the closest is kept; null is returned if no enemy is
                // inside the range and none is taunting.
                if (distance < minDis)
                {
                    target = e;
                    minDis = distance;
                }
            }
        }
        return target;
    }

    protected bool HasTargetInAttackDirection()
    {
        List<Role> enemys;

        switch (role.Camp)
        {
            case eCamp.Player:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles;
                break;
            case eCamp.Monster:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles;
                break;

            default: throw new System.Exception("类型报错");

        }

        foreach (var e in enemys)
        {
            // For players an enemy counts when its local x is greater, for monsters when it is
            // smaller; distance is not checked.
            if (role.Camp == eCamp.Player)
            {
                if (e.Model.transform.localPosition.x > role.Model.transform.localPosition.x)
                {
                    return true;
                }
            }
            else
            {
                if (role.Camp == eCamp.Monster && e.Model.transform.localPosition.x < role.Model.transform.localPosition.x)
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected Role GetNearestEnemy()
    {
        Role target = null;
        float minDis = float.MaxValue;

        List<Role> enemys;

        switch (role.Camp)
        {
            case eCamp.Player:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles;
                break;
            case eCamp.Monster:
                enemys = BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles;
                break;

            default: throw new System.Exception("类型报错");

        }

        foreach (var e in enemys)
        {
            Vector3 distanceVector = e.Model.transform.position - role.Model.transform.position;
            float distance = distanceVector.sqrMagnitude;

            // There is no range or taunt check here; the e != role test excludes the role itself
            // from being its own target.
            if (e != role && distance < minDis)
            {
                target = e;
                minDis = distance;
            }

        }

        return target;
    }
}
