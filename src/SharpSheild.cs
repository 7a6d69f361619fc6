/*
 * Thorns passive. While it is active, each damage report through Role.DamageDel sends damage times
 * Values[0] back to the attacker, passing null as the source.
 */
using UnityEngine;

public class SharpSheild : PassiveSkill
{
    MsgHandler del;
    public override void OnBattleInit()
    {
        base.OnBattleInit();

        // The delegate is kept in a field so the same instance can be removed in OnSkillClear.
        del = (object[] msg) =>
        {
            OnAttacked((Role)msg[0], (float)msg[1]);
        };
        Role.DamageDel += del;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();

        Role.DamageDel -= del;
    }

    void OnAttacked(Role attacker, float dmg)
    {
        if (attacker != null)
        {
            attacker.OnDamage(null, dmg * float.Parse(Values[0]));
        }
    }
}
