/// <summary>
/// 目标选择类型
/// </summary>
public enum TargetSelectType
{
	/// <summary>
	/// none is 0, so a field that was never set reads as no selection rule.
	/// </summary>
	none,       //无
	random,     //随机一个
	closest,    //最近的
	farest,     //最远的
}
