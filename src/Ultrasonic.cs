/*
 * Action skill that spawns a straight-moving projectile from prefab Values[0] at the role, facing
 * forward. Its SkillTrigger damages each opposing role it touches once, and the trigger is
 * disabled when the straight action stops, so later contacts are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ultrasonic : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        var values = Values;
        // Captured by the hit handler, so each cast keeps its own list of roles already hit.
        var targetList = new List<Role>();
        GameObject Projectile = ResourceManager.AllocObjectSync(values[0]);
        Projectile.transform.SetParent(BattleMono.GetSystem<ProjectileSystem>().Node_Projectile);
        Projectile.transform.localPosition = Role.Model.transform.position;
        Projectile.transform.localRotation = Role.Model.transform.rotation;

        var action = Projectile.GetComponent<Action_Straight>();
        action.StopAction += () => { Projectile.GetComponentInChildren<SkillTrigger>().enabled = false; };
        action.Direction = Role.Model.transform.forward;

        // 技能伤害=该局该角色技能伤害参数+（角色攻击力*（1+当前攻击力百分比加成）*该局该角色技能伤害系数）
        float dmg = float.Parse(values[1]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(values[2]);

        // The damage is fixed at cast time, so property changes during flight do not alter it. For
        // example, 5 + 20*(1+0.5)*2 = 65.
        Projectile.GetComponentInChildren<SkillTrigger>().delMessage += (object[] msg) =>
        {
            var tri = ((Collider)msg[0]).GetComponentInChildren<UnitTrigger>();
            // Only triggers tagged role are treated as roles, and the cast assumes that tag
            // appears only on RoleTrigger.
            if (tri != null && tri.TriggerType == eTriggerType.role)
            {
                Role targetRole = (tri as RoleTrigger).Role;
                if (targetList.Contains(targetRole)) return;
                // Same-camp roles are skipped and not recorded, so they never block later hits.
                if (targetRole.Camp != Role.Camp)
                {
                    targetRole.OnDamage(Role, dmg);
                    targetList.Add(targetRole);
                    BattleMono.GetSystem<EffectSystem>().NewEffect(Config.HitVFX, targetRole.Model);
                    HitVoice();
                }
            }
        };
        
    }
}
