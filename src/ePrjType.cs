/// <summary>
/// 飞行道具类型
/// </summary>
public enum ePrjType
{
    /// <summary>
    /// There is no none member, so RangePrj is 0 and a type that was never set reads as RangePrj.
    /// </summary>
    RangePrj,       //远程类型
    DelayPrj,       //延时类型
}
