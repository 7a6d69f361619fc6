/*
 * Buff that sets the role's taunt flag while applied and clears it when the buff is cleared.
 */
using UnityEngine;

public class TauntBuff : BaseBuff
{
    public override void InitBuff(Role role)
    {
        base.InitBuff(role);
        Role.PropertyGroup.IsTaunt = true;
    }

    public override void Clear()
    {
        base.Clear();
        Role.PropertyGroup.IsTaunt = false;
    }
}
