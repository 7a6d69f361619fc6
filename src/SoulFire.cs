/*
 * Passive that listens to the attack skill's ActionStart. With chance Values[0], it fires up to
 * Values[1] projectiles using prefab Values[2] at different living enemies within range. Each
 * projectile deals PlusDamage(0, 1) on arrival if its target is still alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulFire : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionStart += SkillAction;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionStart -= SkillAction;
    }

    void SkillAction()
    {
        // The roll passes when the random value is at most Values[0], so 0.3 fires about 30% of
        // the time and 1 always fires.
        if (Random.Range(0f, 1f) > float.Parse(Values[0])) return;
        
        List<Role> targets = new List<Role>();
        foreach (var item in BattleMono.GetSystem<BaseBattleLogic>().GetTargetRoles(Role.Camp))
        {
            if (item.CurrentState == eActionState.Dead) continue;

            var distance = item.Model.transform.position - Role.Model.transform.position;
            // Only enemies within 1.35 times the attack range qualify. For example, a range of 2
            // reaches 2.7 units.
            if (distance.magnitude > Role.GetProperty(PropertyType.AttackRange) * 1.35f) continue;
          
            targets.Add(item);
        }

        for (int i = 0; i < int.Parse(Values[1]); i++)
        {
            if (targets.Count > 0)
            {
                var target = targets[Random.Range(0, targets.Count)];
            var action = BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[2], Role.Model.transform.position + new Vector3(0, 0.5f, 0), Role.Model.transform.rotation) as RangePrj;
            action.Speed = 9;
            action.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);

            action.Target = target.Model.transform;
            action.DestoryEffect = HitVFX;
            action.Action += () =>
            {
                if (target != null && target.CurrentState != eActionState.Dead)
                {
                    target.OnDamage(Role, PlusDamage(0, 1));

                    HitVoice();
                }
            };
            // Removing the chosen target keeps each projectile on a different enemy. With fewer
            // enemies than Values[1], the extra iterations do nothing.
            targets.Remove(target);
        }
    }
    }
}
