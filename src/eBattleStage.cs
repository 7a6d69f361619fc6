/// <summary>
/// 战斗阶段
/// </summary>
public enum eBattleStage
{
    /// <summary>
    /// Stages run None, Wait, Attack, Result as 0 to 3, and None is the default.
    /// </summary>
    None,
    Wait,       //等待阶段
    Attack,     //攻击阶段
    Result,     //结算阶段
}
