using UnityEngine;

/// <summary>
/// 触发类型
/// </summary>
public enum eTriggerType
{
	/// <summary>
	/// There is no none member, so role is 0 and a trigger type that was never set reads as role.
	/// </summary>
	role,		//根据成员状态选择
	skill,      //根据技能选择
}
