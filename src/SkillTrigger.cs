/*
 * Trigger type carried by skill projectiles. It adds nothing to UnitTrigger.
 */
using UnityEngine;

public class SkillTrigger : UnitTrigger
{
  
}
