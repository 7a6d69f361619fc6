/*
 * Lifetime state for a spawned effect: Setup restarts the countdown from Life and clears any child
 * particle system, and OnUpdate flags the effect removed when the countdown runs out.
 */
using UnityEngine;

public class EffectHandler : MonoBehaviour
{
    public float Life;
    protected bool m_hasParticle = true;
    protected float m_lifeTime;
    protected bool m_isRemoved;

    public bool IsRemoved { get => m_isRemoved; set => m_isRemoved = value; }

    protected ParticleSystem m_particleSystem;
    public virtual void Setup()
    {
        m_lifeTime = Life;
        m_isRemoved = false;

        // The particle lookup runs once; if none is found, m_hasParticle stays false and later
        // Setup calls skip it.
        if (m_hasParticle && m_particleSystem == null)
        {
            m_particleSystem = this.GetComponentInChildren<ParticleSystem>();
            m_hasParticle = m_particleSystem != null;
        }

        if (m_hasParticle)
        {
            m_particleSystem.Clear();
        }
    }


    public virtual void OnUpdate()
    {
        // A Life of zero or less means the effect never expires by time.
        if (Life > 0)
        {
            m_lifeTime -= Time.deltaTime;
            if (m_lifeTime <= 0)
            {
                m_isRemoved = true;
            }
        }
    }
}
