using UnityEngine;

/// <summary>
/// None is 0, so a camp that was never set is neither Player nor Monster.
/// </summary>
public enum eCamp {
    None,
    Player,         //玩家
    Monster,        //怪物
}
