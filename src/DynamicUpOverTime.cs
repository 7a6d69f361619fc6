/*
 * Buff that, for each full second accumulated, heals the configured value when the property is
 * Health, or otherwise adds it to the role's dynamic properties.
 */
using UnityEngine;

public class DynamicUpOverTime : BaseBuff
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
                Role.OnHeal(Config.PropertyData.Value);
            }
            else
            {
                Role.PropertyGroup.AddPropertyDynamic(type, Config.PropertyData.Value);
            }
        }
    }
}
