/*
 * Shows the end-of-run screen with the reached progress and a win or lose title and message, and
 * offers a restart or a return to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;

public class ExploreResultUI : UIBase
{
    public Text deepTxt;
    public Text titleTxt;
    public Text thanksTxt;

    public void Setup(bool isWin)
    {
        deepTxt.text = BattleMono.GetSystem<BaseBattleLogic>().GetCurProgress().ToString();
        if (isWin)
        {
            titleTxt.text = TextManager.GetText("UI_GameWin");
            // Turns literal backslash-n pairs in the localized text into real line breaks.
            thanksTxt.text = TextManager.GetText("UI_AdventureWin").Replace("\\n", "\n");
        }
        else
        {
            titleTxt.text = TextManager.GetText("UI_GameLose");
            thanksTxt.text = TextManager.GetText("UI_AdventureLose").Replace("\\n", "\n");
        }
    }

    public void OnClickRestartBtn()
    {
        // The mode change is requested from ModeManager before this panel closes itself.
        Singleton<ModeManager>.Instance.RestartGame();
        Close();
    }

    public void OnClickBackLobby()
    {
        Singleton<ModeManager>.Instance.ReturnLobby();
        Close();
    }

    public void OnClickStoreBtn()
    {
    }
}
