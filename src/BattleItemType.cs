/// <summary>
/// 战斗场景购买所有道具类型
/// </summary>
public enum BattleItemType
{
    None = 0,
    Coin,               //金币
    HP,                 //活力
    BaseIncome,         //基础收入
    Interest,           //利息
    Exp,                //经验
    /// <summary>
    /// Role and Equipment jump to 11 and 12, so values 6 to 10 are unused.
    /// </summary>
    Role = 11,          //成员
    Equipment = 12,     //装备
}
