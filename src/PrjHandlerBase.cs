/*
 * Base class for projectile behaviours: subclasses implement Update. Clear zeroes the timers, sets
 * the removed flag and, when DestoryEffect is set, spawns that effect on the projectile. Owners
 * read IsRemoved to know when to drop the handler.
 */
using System;
using UnityEngine;

//职责  负责处理投射物行为
public abstract class PrjHandlerBase
{
    public Action Action;
    public Transform Projectile;
    protected bool m_isRemoved;
    protected float m_liftTime;
    protected float m_remainTime;
    protected float m_perposeTime;
    public string DestoryEffect;
    public abstract void Update();
    public bool IsRemoved { get { return m_isRemoved; } }
    public virtual void Clear()
    {
        m_liftTime = 0;
        m_perposeTime = 0;
        m_remainTime = 0;
        m_isRemoved = true;
        if (!string.IsNullOrEmpty(DestoryEffect))
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(DestoryEffect, Projectile.gameObject);
        }
    }
}
