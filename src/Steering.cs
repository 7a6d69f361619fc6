/*
 * Moves a role's model by a steering force each call. The force is capped, turned into
 * acceleration by mass and added to velocity, and the velocity is capped at maxSpeed. The model's
 * local position then advances by velocity times deltaTime, and the model turns to face its
 * movement, converted from UnitParent's local space into world space.
 */
using UnityEngine;

public class Steering
{
    public Vector3 Velocity { get; set; }

    public Role Role { get; private set; }

    public float mass = 1.0f;
    public float maxSpeed = 2.0f;
    public float maxForce = 10.0f;

    public Steering(Role role)
    {
        Role = role;
    }

    public void SteerMove(Vector3 force, float deltaTime)
    {
        // The cap is maxForce divided by deltaTime, so a shorter frame allows a larger force; at
        // 0.02 s the cap is 500.
        force = Truncate(force, maxForce / deltaTime);

        Vector3 accel = force / mass;

        // Acceleration is added to velocity as is, without scaling by deltaTime.
        Velocity = Velocity + accel;
        Velocity = Truncate(Velocity, maxSpeed);

        Role.Model.transform.localPosition += (Velocity * deltaTime);
        // The facing is left unchanged when the role is nearly stopped, so a near-zero vector is
        // never normalized.
        if (Velocity.sqrMagnitude > 0.0001f)
        {
            Role.Model.transform.forward = BattleMono.Instance.UnitParent.TransformDirection(Velocity.normalized);
        }
    }

    public void StopMove()
    {
        Velocity = Vector3.zero;
    }

    public Vector3 Truncate(Vector3 v, float max)
    {
        // Squared lengths are compared to avoid a square root; vectors within max are returned
        // unchanged.
        if (v.sqrMagnitude > max * max)
        {
            return v.normalized * max;
        }
        return v;
    }
}
