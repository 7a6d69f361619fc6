/*
 * Ranged attack that launches a projectile from half a unit above the role toward the target.
 * ActionStart fires at launch, while the attack itself, ActionActive and the hit voice wait until
 * the projectile's Action fires on arrival.
 */
using UnityEngine;

public class ProjectileAttack : AttackSkill
{
	public override void OnSkillActive()
	{
        var target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            string projectile = Values[0];

            var action = BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, projectile, Role.Model.transform.position + new Vector3(0, 0.5f, 0), Role.Model.transform.rotation) as RangePrj;
            action.Speed = 9;
            // Tilts the projectile 45 degrees about X relative to the role's facing.
            action.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);

            action.Target = target.Model.transform;
            action.DestoryEffect = Config.HitVFX;
            // The target is checked again on arrival because it may have died while the projectile
            // was in flight.
            action.Action += () =>
            {
                if (target != null && target.CurrentState != eActionState.Dead)
                {
                    Role.AttackTarget(target);

                    ActionActive?.Invoke();

                    HitVoice();
                }
            };

            ActionStart?.Invoke();
        }

        base.OnSkillActive();
    }
}
