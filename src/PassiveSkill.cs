/*
 * Base for passive skills. It only marks the skill type as passive.
 */
using UnityEngine;

public class PassiveSkill : BaseSkill
{
    public PassiveSkill()
    {
        SkillType = global::SkillType.passive;
    }
}
