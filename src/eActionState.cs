/// <summary>
/// Values run from None = 0 to Dead = 8 in declaration order, so inserting a member shifts every
/// later value.
/// </summary>
public enum eActionState
{
    None,       //无状态
    Prepare,    //出生准备
    Wait,       //行动等待
    Idle,       //原地待机
    Move,       //移动
    Attack,     //攻击
    Diz,        //受伤
    Cheer,      //胜利
    Dead,       //已死
}
