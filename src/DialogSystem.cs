/*
 * Runs explore-mode dialog events: opening one, applying the effect of the player's single choice,
 * and closing it. StartDialog grants the turn income and loads the dialog config. ChoiceDialog
 * picks a weighted random result for the chosen option and applies it through EffectResult.
 * FinishDialog notifies listeners, returns to the map and saves. Each result handler reports what
 * happened through an ExploreDialogResult message carrying the description, result type and a
 * payload.
 */
using echo.common.container;
using UnityEngine;
using System;
using echo.common.structures;

public class DialogSystem : Aspect
{
    DialogInfoCfg m_curDialog;
    bool m_isCurChoiced = false;

    public void StartDialog(string dialogID)
    {
        // Pays the fixed income on entering the dialog, before any choice is made.
        Container.GetAspect<BaseBattleLogic>().GainFixedInCome();
        m_curDialog = ConfigManager.GetConfigByID<DialogInfoCfg>(dialogID);
        m_isCurChoiced = false;
        UIManager.OpenUI<DialogUI>().Setup(m_curDialog);
    }

    public void ChoiceDialog(int index)
    {
        // Only the first choice per dialog counts; later calls do nothing until StartDialog or
        // FinishDialog resets the flag.
        if (m_isCurChoiced) return;
        m_isCurChoiced = true;
        ExploreDialogChoice dialogChoice = m_curDialog.Choices[index];
        // resWeights and resIDs are parallel, so the weighted index picked here selects the result
        // ID.
        int randomsIndex = MathUtils.RandomByWeight(dialogChoice.resWeights);
        DialogResultCfg resCfg = ConfigManager.GetConfigByID<DialogResultCfg>(dialogChoice.resIDs[randomsIndex]);
        EffectResult(resCfg);
    }

    public void FinishDialog()
    {
        m_curDialog = null;
        m_isCurChoiced = false;
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogOver.ToString());
        UIManager.GetUI<ExploreMapUI>().ShowExploreMap();
        (Container.GetAspect<BaseBattleLogic>() as ExploreBattleLogic).SaveGame();
    }

    private void EffectResult(DialogResultCfg resCfg)
    {
        switch (resCfg.Type)
        {
            // These five types share one handler that converts the type into a BaseParameters
            // value.
            case DialogResTypes.Coin:
            case DialogResTypes.HP:
            case DialogResTypes.BaseIncome:
            case DialogResTypes.Interest:
            case DialogResTypes.Exp:
                EffectBaseParameter(resCfg);
                break;
            case DialogResTypes.GainRandomRole:
                EffectGainRandomRole(resCfg);
                break;
            case DialogResTypes.LoseRandomRole:
                EffectLoseRandomRole(resCfg);
                break;
            case DialogResTypes.UpgradeRandomRole:
                EffectUpgradeRandomRole(resCfg);
                break;
            case DialogResTypes.DowngradeRandomRole:
                EffectDowngradeRandomRole(resCfg);
                break;
            default:
                EffectNone(resCfg);
                break;
        }

    }

    

    private void EffectBaseParameter(DialogResultCfg resCfg)
    {
        ExploreBattleLogic battleLogic = Container.GetAspect<BaseBattleLogic>() as ExploreBattleLogic;
        // Integer Random.Range excludes the upper bound: arg1 2 and arg2 5 yield 2, 3 or 4.
        int value = UnityEngine.Random.Range(resCfg.arg1, resCfg.arg2);
        // The cast relies on each of the five parameter result types having the same numeric value
        // as its BaseParameters member.
        battleLogic.SetBaseParameter((BaseParameters)resCfg.Type, value);
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, value);
    }

    public void EffectGainRandomRole(DialogResultCfg resCfg)
    {
        RoleCfg roleCfg = MathUtils.RandomInArray(ConfigManager.GetConfigList<RoleCfg>());
        // The item ID is the random role's class with an _1 suffix, so a class X gives X_1.
        BattleItem role = new BattleItem()
        {
            itemType = BattleItemType.Role,
            itemID = roleCfg.Class + "_1",
            count = 1
        };
        Container.GetAspect<ItemSystem>().AddItem(role);
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, roleCfg);
    }

    public void EffectLoseRandomRole(DialogResultCfg resCfg)
    {
        // The payload is whatever role ItemSystem reports as removed, passed on unchanged.
        RoleCfg roleCfg = Container.GetAspect<ItemSystem>().RemoveRandomRole();
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, roleCfg);
    }

    public void EffectUpgradeRandomRole(DialogResultCfg resCfg)
    {
        RoleCfg roleCfg = Container.GetAspect<GridSystem>().UpgradePlayerRandomRole();
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, roleCfg);
    }

    public void EffectDowngradeRandomRole(DialogResultCfg resCfg)
    {
        RoleCfg roleCfg = Container.GetAspect<GridSystem>().DowngradePlayerRandomRole();
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, roleCfg);
    }

    public void EffectNone(DialogResultCfg resCfg)
    {
        // Sends a null payload so listeners still get the description for results with no effect.
        MsgManager.Instance.SendMessage(MessageName.ExploreDialogResult.ToString(), resCfg.Desc, resCfg.Type, null);
    }
}
