/// <summary>
/// 羁绊效果类型 (FateEffectData.fateEffectType)
/// </summary>
public enum FateEffectType
{
    /// <summary>
    /// Card is 0: every role of the fate group gets the buff; Buff is 1: every target role of the
    /// camp gets it once.
    /// </summary>
    Card,       //卡牌
    Buff,       //BUFF
}
