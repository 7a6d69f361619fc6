/// <summary>
/// 对话的奖励类型
/// </summary>
public enum DialogResTypes
{
    None = 0,
    Coin,               //金币
    HP,                 //活力
    BaseIncome,         //基础收入
    Interest,           //利息
    Exp,                //经验

    /// <summary>
    /// Role effects start at 11, like Role in BattleItemType, and values 1 to 5 match its resource
    /// types.
    /// </summary>
    GainRandomRole = 11,    //随机获得成员
    LoseRandomRole,         //随机失去成员
    UpgradeRandomRole,      //随机一个成员升级
    DowngradeRandomRole,    //随机一个成员降级
}
