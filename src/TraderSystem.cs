/*
 * Runs one trader visit. StartTrade grants fixed income, opens the trader panel and keeps a copy
 * of the offered item IDs. Buy charges the rounded, price-adjusted cost and blanks bought slots.
 * FinishTrade saves and returns to the explore map.
 */
using echo.common.container;
using UnityEngine;

public class TraderSystem : Aspect
{
    private string[] m_curItems;
    private float m_priceFix;

    public void StartTrade(string traderID, string[] traderItems, float priceFix)
    {
        Container.GetAspect<BaseBattleLogic>().GainFixedInCome();
        m_priceFix = priceFix;
        var traderCfg = ConfigManager.GetConfigByID<TraderInfoCfg>(traderID);
        UIManager.OpenUI<TraderUI>().Setup(traderCfg, traderItems, priceFix);
        // The array is cloned so that blanking bought slots in Buy does not alter the caller's
        // array.
        m_curItems = (string[])traderItems.Clone();
    }

    public void Buy(int index)
    {
        if (index >= 0 && index < m_curItems.Length && m_curItems[index] != null)
        {
            var item = ConfigManager.GetConfigByID<BattleItemCfg>(m_curItems[index]);
            var battle = Container.GetAspect<BaseBattleLogic>() as ExploreBattleLogic;
            // Mathf.RoundToInt rounds halves to the even integer: price 10 with factor 0.85 gives
            // 8.5, which is charged as 8.
            int price = Mathf.RoundToInt(item.Price * m_priceFix);
            if (battle.CheckCoin(price))
            {
                var newItem = new BattleItem()
                {
                    itemType = item.Type,
                    itemID = item.ID,
                    count = item.Count,
                };
                Container.GetAspect<ItemSystem>().AddItem(newItem);
                battle.RemoveCoin(price);
                MsgManager.Instance.SendMessage("消耗金币", price);
                // A blanked slot fails the null check above, so the same index cannot be bought
                // twice; an out-of-range index is ignored without any message.
                m_curItems[index] = null;
                MsgManager.Instance.SendMessage("ExploreTraderBuy", index);
            }
            else
            {
                UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
                MsgManager.Instance.SendMessage("行为阻挡");
            }
        }
    }

    public void FinishTrade()
    {
        (Container.GetAspect<BaseBattleLogic>() as ExploreBattleLogic).SaveGame();
        MsgManager.Instance.SendMessage("ExploreTraderOver");
        UIManager.GetUI<ExploreMapUI>().ShowExploreMap();
    }
}
