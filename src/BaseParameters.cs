/// <summary>
/// 基本属性列表
/// </summary>
public enum BaseParameters
{
    /// <summary>
    /// None is 0, so a field that was never set reads as no parameter.
    /// </summary>
    None = 0,       //无
    Coin,           //当前金币
    HP,             //当前血量
    Income,         //基础收入
    Interest,       //支付百分比
    Exp,			// 当前经验
}
