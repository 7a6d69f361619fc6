/*
 * Holds a role's stats in two dictionaries. Propertys holds base or maximum values seeded from
 * defaults and RoleCfg, and DynamicPropertys holds current values such as Health and Power. The
 * base Add and Remove methods adjust stats and create missing keys. The dynamic versions clamp the
 * current value between 0 and the matching base stat, then notify the FloatDelegate subscribed for
 * that type through ReceiveMessage. ResetDynamicPropertys refills current values from the bases
 * and empties Power. The class also carries a target, its range, and dead and taunt flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropertyGroup
{
    public Dictionary<PropertyType, float> Propertys { get; private set; }
    public Dictionary<PropertyType, float> DynamicPropertys { get; private set; }

    public Role Target { get; set; }
    public float TargetRange { get; set; }
    /// <summary>
    /// One multicast callback per property type, invoked with the new current value after each
    /// dynamic change.
    /// </summary>
    public Dictionary<PropertyType, FloatDelegate> OnDynamicPropertyChanges;

    RoleCfg Config;
    public bool IsDead;
    public bool IsTaunt;

    public PropertyGroup(RoleCfg cfg)
    {
        Config = cfg;
        // ResetPropertys reads Config, so Config has to be assigned first.
        ResetPropertys();
        IsDead = false;
        OnDynamicPropertyChanges = new Dictionary<PropertyType, FloatDelegate>();
    }

    public float AddProperty(PropertyType propertyType, float num)
    {
        if (Propertys.ContainsKey(propertyType))
        {
            Propertys[propertyType] += num;
        }
        else
        {
            Propertys[propertyType] = num;
        }
        return Propertys[propertyType];
    }

    public void ResetPropertys()
    {
        // The defaults go in first, then the config stats through Add, which throws on a repeated
        // key, so none of the config-derived types may also appear among the defaults.
        Propertys = new()
        {
            { PropertyType.HealthReg, 0 },
            { PropertyType.Power, 100 },
            { PropertyType.PowerReg, 15 },
            { PropertyType.Volume, 1 },
            { PropertyType.AttackPerc,0 },
            { PropertyType.mAttackPerc,0 },
        };
        Propertys.Add(PropertyType.Health, Config.Health);
        Propertys.Add(PropertyType.AttackRange, Config.AttackRange);
        Propertys.Add(PropertyType.MoveSpeed, Config.MoveSpeed);
        Propertys.Add(PropertyType.WarnRange, Config.WarnRange);
        Propertys.Add(PropertyType.AttackSpeed, Config.AttackSpeed);
        Propertys.Add(PropertyType.Attack, Config.Attack);
        Propertys.Add(PropertyType.Armor, Config.Armor);
        Propertys.Add(PropertyType.mAttack, Config.mAttack);
        Propertys.Add(PropertyType.mArmor, Config.mArmor);
        Propertys.Add(PropertyType.Critical, Config.Critical);
        Propertys.Add(PropertyType.CriticalDamage, Config.CriticalDamage);
        Propertys.Add(PropertyType.Dodge, Config.Dodge);
        // Current Health starts at full and current Power starts empty.
        DynamicPropertys = new()
        {
            { PropertyType.Health, Propertys[PropertyType.Health] },
            { PropertyType.Power, 0 }
        };
    }

    public void ResetDynamicPropertys()
    {
        List<PropertyType> types = new List<PropertyType>();
        // The keys are copied to a list before any value is overwritten, so the writes don't
        // happen while the dictionary's key collection is being enumerated.
        foreach (var type in DynamicPropertys.Keys)
        {
            types.Add(type);
        }
        for (int i = 0; i < types.Count; i++)
        {
            DynamicPropertys[types[i]] = Propertys[types[i]];
        }
        // Power is forced back to 0 after the copy, because its base value of 100 is the cap, not
        // the starting charge.
        DynamicPropertys[PropertyType.Power] = 0;
        IsDead = false;
    }

    public float RemoveProperty(PropertyType propertyType, float num)
    {
        if (Propertys.ContainsKey(propertyType))
        {
            Propertys[propertyType] -= num;
        }
        else
        {
            Propertys[propertyType] = -num;
        }
        return Propertys[propertyType];
    }

    public float AddPropertyDynamic(PropertyType propertyType, float num)
    {
        if (DynamicPropertys.ContainsKey(propertyType))
        {
            DynamicPropertys[propertyType] += num;
        }
        else
        {
            DynamicPropertys[propertyType] = num;
        }
        // The value is capped at the base stat, so Propertys must hold this type or the indexer
        // throws. Example: max Health 500, current 480, +50 gives 500.
        if (DynamicPropertys[propertyType] > Propertys[propertyType])
        {
            DynamicPropertys[propertyType] = Propertys[propertyType];
        }
        if (OnDynamicPropertyChanges.ContainsKey(propertyType))
        {
            OnDynamicPropertyChanges[propertyType]?.Invoke(DynamicPropertys[propertyType]);
        }
        return DynamicPropertys[propertyType];
    }

    public float RemovePropertyDynamic(PropertyType propertyType, float num)
    {
        if (DynamicPropertys.ContainsKey(propertyType))
        {
            DynamicPropertys[propertyType] -= num;
        }
        else
        {
            // A missing key starts at 0 instead of going negative.
            DynamicPropertys[propertyType] = 0;
        }
        // The value is floored at 0, so current 30 minus 50 gives 0.
        if(DynamicPropertys[propertyType] < 0)
        {
            DynamicPropertys[propertyType] = 0;
        }
        if (OnDynamicPropertyChanges.ContainsKey(propertyType))
        {
            OnDynamicPropertyChanges[propertyType]?.Invoke(DynamicPropertys[propertyType]);
        }
        return DynamicPropertys[propertyType];
    }

    public void RemoveMessage(PropertyType e, FloatDelegate f)
    {
        if (OnDynamicPropertyChanges.ContainsKey(e))
        {
            // Removing the last subscriber leaves a null entry, which the ?.Invoke calls skip.
            OnDynamicPropertyChanges[e] -= f;
        }
    }
    public void ReceiveMessage(PropertyType e, FloatDelegate f)
    {
        if (OnDynamicPropertyChanges.ContainsKey(e))
        {
            // A second subscriber is chained onto the existing multicast delegate.
            OnDynamicPropertyChanges[e] += f;
        }
        else
        {
            OnDynamicPropertyChanges[e]= f;
        }
    }
}
