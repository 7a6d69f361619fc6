/// <summary>
/// 信息类型
/// </summary>
public enum InfoType
{
    PlayerLifeBar,      //玩家生命条
    EnemyLifeBar,       //敌人生命条
    Damage,              //伤害
    Critical,           //暴击
    Miss,               //闪避
    Heal,               //回复
    /// <summary>
    /// MaxCount is 6, one past Heal, so add new kinds before it to keep that count true.
    /// </summary>
    MaxCount,
}
