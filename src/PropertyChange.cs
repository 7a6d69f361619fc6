/*
 * Buff that adds the configured property value to the role when applied and removes the same value
 * when cleared, so the change lasts only as long as the buff.
 */
using UnityEngine;

public class PropertyChange : BaseBuff
{
    private Int2FloatPair m_data;

    public override void InitBuff(Role role)
    {
        base.InitBuff(role);
        role.PropertyGroup.AddProperty((PropertyType)Config.PropertyData.PropertyType, Config.PropertyData.Value);
    }

    public override void Clear()
    {
        base.Clear();
        Role.PropertyGroup.RemoveProperty((PropertyType)Config.PropertyData.PropertyType, Config.PropertyData.Value);
    }
}
