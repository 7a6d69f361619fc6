/*
 * Trigger that links a collider to its Role, which Ultrasonic reads when its projectile touches a
 * role.
 */
using UnityEngine;

public class RoleTrigger : UnitTrigger
{
    public Role Role;
}
