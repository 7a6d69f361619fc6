/*
 * Applies bought or granted items. The five stat types go to the explore battle logic by casting
 * the item type to BaseParameters, which relies on both enums sharing values. A Role item adds
 * that role by ID through GridSystem.
 */
using echo.common.container;
using UnityEngine;

public class ItemSystem : Aspect
{
    public void AddItem(BattleItem item)
    {
        var battle = Container.GetAspect<BaseBattleLogic>() as ExploreBattleLogic;
        switch (item.itemType)
        {
            case BattleItemType.Coin:
            case BattleItemType.HP:
            case BattleItemType.BaseIncome:
            case BattleItemType.Interest:
            case BattleItemType.Exp:
                battle.SetBaseParameter((BaseParameters)item.itemType, item.count);
                break;
            case BattleItemType.Role:
                Debug.Log("addRole");
                Container.GetAspect<GridSystem>().AddRoleToPlayer(item.itemID);
                break;
        }
    }

    public RoleCfg RemoveRandomRole()
    {
        return Container.GetAspect<GridSystem>().RemovePlayerRandomRole();
    }
}
