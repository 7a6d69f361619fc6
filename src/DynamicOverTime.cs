/*
 * Buff that, for each full second accumulated, deals the configured value as damage when the
 * property is Health, or otherwise removes it from the role's dynamic properties.
 */
using UnityEngine;

public class DynamicOverTime : BaseBuff
{
    private float m_count;

    public override void Update()
    {
        base.Update();
        m_count += Time.deltaTime;
        if (m_count >= 1.0f)
        {
            m_count -= 1;
            var type = (PropertyType)Config.PropertyData.PropertyType;
            if (type == PropertyType.Health)
            {
                Role.OnDamage(null, Config.PropertyData.Value, false);
            }
            else
            {
                Role.PropertyGroup.RemovePropertyDynamic(type, Config.PropertyData.Value);
            }
        }
    }
}
