/// <summary>
/// Holds the string names of messages, grouped by the layer that raises them: UI refreshes, battle
/// stages with grid and arrow display, the prep shop, player details, reward ads and explore-mode
/// events. Each value is its constant's name in PascalCase, and no two values are the same, so the
/// string alone tells messages apart. Because these are const, their values are compiled into every
/// caller, so changing a value needs those callers rebuilt.
/// </summary>
public static class MsgDefine
{
    /* UI层的消息 */
    public const string REFRESH_PLAYER_EXP = "RefreshPlayerExp";        //刷新玩家经验
    /// <summary>
    /// The player refresh messages line up with BaseParameters: Exp, HP, Coin and Income each have
    /// one here.
    /// </summary>
    public const string REFRESH_PLAYER_HP = "RefreshPlayerHP";          //刷新玩家血量
    public const string REFRESH_PLAYER_COIN = "RefreshPlayerCoin";      //刷新玩家金币
    public const string REFRESH_PLAYER_INCOME = "RefreshPlayerIncome";  //刷新玩家收入
    /// <summary>
    /// Team count has no counterpart in BaseParameters.
    /// </summary>
    public const string REFRESH_PLAYER_TEAMCOUNT = "RefreshPlayerTeamCount";  //刷新玩家队伍数量

    public const string REFRESH_BATTLE_ATTACK_TIME = "RefreshBattleAttackTime";     //刷新战场攻击时间
    public const string REFRESH_BATTLE_WAIT_TIME = "RefreshBattleWaitTime";         //刷新战场等待时间
    public const string REFRESH_BATTLE_WAVE = "RefreshBattleWave";                  //刷新战场波数
    public const string REFRESH_BATTLE_FATE = "RefreshBattleFate";                  //刷新战场先攻状态

    public const string BATTLE_RESTART = "BattleRestart";                           //再来一次

    /* 战斗层消息 */
    public const string BATTLE_STATE_ENTER_WAIT = "BattleStateEnterWait";           //进入战斗等待阶段
    /// <summary>
    /// The two stage-entry messages match the Wait and Attack values of eBattleStage, and Result
    /// has no entry message.
    /// </summary>
    public const string BATTLE_STATE_ENTER_ATTACK = "BattleStateEnterAttack";       //进入战斗攻击阶段
    public const string BATTLE_ADD_UNIT = "BattleAddUnit";                          //战场增加一个角色
    public const string BATTLE_REMOVE_UNIT = "BattleRemoveUnit";                    //战场移除一个角色
    public const string POSITION_ROLE_CARD = "PositionRoleCard";                    //定位一个成员卡牌
    public const string MOVE_ROLE_CARD_TO_GRID = "MoveRoleCardToGrid";              //一个成员卡牌进入一个格子

    /// <summary>
    /// Grid show and hide, and arrow show, move and hide, form matching sets of messages.
    /// </summary>
    public const string BATTLE_SHOW_GRID = "BattleShowGrid";                        //显示格子
    public const string BATTLE_HIDE_GRID = "BattleHideGrid";                        //隐藏格子
    public const string BATTLE_CLEAR_CHECK_GRID = "BattleClearCheckGrid";           //清除被检测的所有格子
    public const string BATTLE_SHOW_ARROW = "BattleShowArrow";                      //显示箭头
    public const string BATTLE_MOVE_ARROW = "BattleMoveArrow";                      //移动箭头
    public const string BATTLE_HIDE_ARROW = "BattleHideArrow";                      //隐藏箭头

    public const string BATTLE_ON_DAMAGE = "BattleOnDamage";                        //战场创建一个受击者的受击包
    public const string BATTLE_SHOW_INFO = "BattleShowInfo";                        //战场显示一个信息包

    /* 备战商店的消息 */
    public const string REFRESH_SHOP_ITEM = "RefreshShopItem";                  //刷新备战商店的成员信息
    public const string REFRESH_SHOP_PURCHASE_ITEM = "RefreshShopPurchaseItem"; //刷新可供购买的物品信息

    /* 玩家层的消息 */
    public const string SHOW_ROLE_DETAIL = "ShowRoleDetail";                    //显示一个角色的详细信息

    /* 广告的消息 */
    public const string ADS_SHOW_REWARD = "AdsShowReward";                      //显示奖励广告
    public const string ADS_REWARD_DONE = "AdsRewardDone";                      //观看完奖励广告

    /* 探险模式 */
    public const string EXPLORE_DIALOG_RESULT = "ExploreDialogResult";          //探险对话的结果
    /// <summary>
    /// Dialog and Trader, the explore events with their own UI, each get an action message and a
    /// matching over message, while Fight has none here.
    /// </summary>
    public const string EXPLORE_DIALOG_OVER = "ExploreDialogOver";              //探险对话结束
    public const string EXPLORE_TRADER_BUY = "ExploreTraderBuy";                //探险商人购买
    public const string EXPLORE_TRADER_OVER = "ExploreTraderOver";              //探险商人结束
}
