/// <summary>
/// 返回布尔
/// </summary>
public delegate bool BoolDelegate();
