/// <summary>
/// 格子状态
/// </summary>
public enum GridType
{
    /// <summary>
    /// none is 0, so a grid that was never assigned is neither player nor enemy.
    /// </summary>
    none,
    player,     //玩家阵型格子
    enemy,      //敌人阵型格子
    keep,       //野保备战格子
    sale,       //放回购买格子
}
