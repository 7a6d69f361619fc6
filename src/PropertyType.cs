/// <summary>
/// 属性类型
/// </summary>
public enum PropertyType
{
    None,

    Health,         //生命值
    HealthReg,      //生命回复速度
    Power,          //能量
    PowerReg,       //能量回复速度
    /// <summary>
    /// Explicit starts at 10, 40 and 60 keep stat groups in separate numeric blocks.
    /// </summary>
    AttackRange = 10,    //攻击范围
    AttackSpeed,    //攻击速度
    MoveSpeed,      //移动速度
    Volume,         //体积
    WarnRange,      //警戒范围

    Attack = 40,    //攻击
    Armor,          //护甲
    Ignore,         //穿透
    IgnorePerc,     //穿透率
    Draw,           //暴击
    Critical,
    CriticalDamage, //爆伤
    Accuracy,       //命中
    Dodge,          //闪避
    Reduction,      //伤减
    AttackPerc,     //攻击加成

    /// <summary>
    /// Each magic entry is exactly 20 above its physical one, e.g. Armor 41 and mArmor 61, so keep
    /// both blocks in step.
    /// </summary>
    mAttack = 60,   //魔攻
    mArmor,         //魔抗
    mIgnore,        //魔穿
    mIgnorePerc,    //魔穿率
    mDraw,          //魔暴
    mCritical,
    mCriticalDamage, //魔爆伤
    mAccuracy,      //魔准
    mDodge,         //魔闪
    mReduction,     //魔伤减
    mAttackPerc,    //魔攻加成
}
