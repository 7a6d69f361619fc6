//每个元素的攻击类型，0 = melee, 1 = range
public enum AttackRangeType
{
	/// <summary>
	/// The values are pinned to 0 and 1, so reordering the members keeps the stored numbers the
	/// same.
	/// </summary>
	melee	= 0,
	range	= 1,
}
