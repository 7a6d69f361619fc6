/*
 * Shows the battle result panel and routes its buttons. Setup shows either the win or the lose
 * group and writes the battle logic's current progress minus one into that group's text. Each
 * button calls into the battle logic or ModeManager, then closes this UI.
 */
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;


public class BattleResultUI : UIBase {
    public Transform winGroup;
    public Transform loseGroup;

    public Text winTxt;
    public Text loseTxt;

    public void Setup(bool isWin) {
        if (isWin) {
            winGroup.gameObject.SetActive(true);
            loseGroup.gameObject.SetActive(false);
            // For example, a current progress of 4 displays 3.
            winTxt.text = (BattleMono.GetSystem<BaseBattleLogic>().GetCurProgress() - 1).ToString();
        }
        else {
            winGroup.gameObject.SetActive(false);
            loseGroup.gameObject.SetActive(true);
            loseTxt.text = (BattleMono.GetSystem<BaseBattleLogic>().GetCurProgress() - 1).ToString();
        }
    }

    public void OnClickContinueBtn() {
        BattleMono.GetSystem<BaseBattleLogic>().GameWinContinue();
        Close();
    }

    public void OnClickRestartBtn() {
        Singleton<ModeManager>.Instance.RestartGame();
        Close();
    }

    public void OnClickBackLobby() {
        Singleton<ModeManager>.Instance.ReturnLobby();
        Close();
    }

    public void OnClickStoreBtn() {
    }
}
