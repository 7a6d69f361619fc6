/*
 * Moves a projectile toward a target each frame along an arc. The x and z steps come from the
 * direction to the target scaled by Speed. The vertical step starts at ThrowPower, falls to zero
 * around mid-flight and then turns downward, with the height floored at the aim point. The
 * projectile calls Action and clears within 0.3 units horizontally of a point half a unit above
 * the target, and clears without Action if the target is gone.
 */
using System;
using UnityEngine;

public class RangePrj : PrjHandlerBase
{
    public Transform Target { get; set; } = null;

    public float ThrowPower { get; set; } = 10;

    public float Speed { get; set; } = 0;

    public override void Update()
    {
        m_liftTime += Time.deltaTime;
        if (Target == null)
        {
            Clear();
            return;
        }
        Vector3 targetPos = Target.position + new Vector3(0, 0.5f, 0);
        Vector3 dir = targetPos - Projectile.position;
        float dis = Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z);
        if (dis <= 0.3f)
        {
            Action();
            Clear();
            return;
        }

        // Remaining flight time comes from horizontal distance, and the first frame's value is
        // kept in m_perposeTime as the whole flight time; for example, 6 units at Speed 3 gives 2
        // seconds.
        m_remainTime = dis / Speed;

        if (m_perposeTime <= 0)
        {
            m_perposeTime = m_remainTime;
        }

        Vector3 current = dir.normalized * Speed * Time.deltaTime;


        // This is the rising phase, while more time remains than has passed. With a 2 s flight at
        // 0.5 s, Smooth(0.5) is about 0.71, so the vertical speed is about 29% of ThrowPower.
        if (m_remainTime > m_liftTime)
        {
            current.y = Mathf.Lerp(ThrowPower, 0, Smooth(m_liftTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        else
        {
            current.y = Mathf.Lerp(0, -ThrowPower, 1 - Smooth(m_remainTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        Projectile.transform.position += current;

        // The projectile is never allowed below the aim height.
        if (Projectile.transform.position.y < targetPos.y)
        {
            Projectile.transform.position = new Vector3(Projectile.transform.position.x, targetPos.y, Projectile.transform.position.z);
        }
        // The facing only changes when the step is longer than 0.1 units.
        if (current.sqrMagnitude > 0.01f)
        {
            Projectile.transform.forward = current.normalized;
        }
    }

    /// <summary>
    /// Returns the square root of t clamped to 0..1, so the value rises fast early and levels off
    /// near 1.
    /// </summary>
    private static float Smooth(float t)
    {
        return Mathf.Sqrt(Mathf.Clamp01(t));
    }
}
