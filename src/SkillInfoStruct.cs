using UnityEngine;

/// <summary>
/// 技能范围类型
/// </summary>
public enum SkillRangeType
{
	none,
	circle,		//圆形
	all,		//全部
}

/// <summary>
/// 技能的目标类型
/// </summary>
public enum SkillTargetType
{
	none,
	self,       //自身
	target,     //指定单位
	enemy,      //敌人
	friend,     //友方
}

/// <summary>
/// 技能类型
/// </summary>
public enum SkillType
{
	none,
	/// <summary>
	/// attack, active and passive are pinned to 1, 2 and 3, and none stays 0.
	/// </summary>
	attack = 1,	//攻击技能
	active = 2,	//主动技能（释放技能）
	passive = 3,//被动技能
}
