/*
 * Stuns the living current target for Values[2] seconds, then deals PlusDamage of Values[0] and
 * Values[1], with a hit effect and the hit voice.
 */
using UnityEngine;

public class DangerCut : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            float value = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));

            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model);
            target.SetState(eActionState.Diz, float.Parse(Values[2]));
            target.OnDamage(Role, value);
            HitVoice();
        }
    }
}
