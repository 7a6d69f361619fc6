/*
 * Shows a short banner. On open it fades in while sliding from x = -100 to 0, holds for a second,
 * then fades out while sliding to x = 100, and closes itself at 1.4 seconds. Setup picks a
 * new-turn or battle-start text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FightStartUI : UIBase {
    public Text infoTxt;
    public CanvasGroup canvasGroup;

    public override void OnOpen() {
        base.OnOpen();
        canvasGroup.alpha = 0f;
        canvasGroup.transform.localPosition = new Vector3(-100f, 320f, 0f);
        Sequence seq = DOTween.Sequence();
        seq.Append(canvasGroup.DOFade(1f, 0.2f));
        seq.AppendInterval(1f);
        seq.Append(canvasGroup.DOFade(0f, 0.2f));
        seq.AppendCallback(Close);
        seq.Insert(0.0f, canvasGroup.transform.DOLocalMoveX(0f, 0.1f));
        seq.Insert(1.2f, canvasGroup.transform.DOLocalMoveX(100f, 0.1f));
    }

    public override void OnClose() {
        base.OnClose();
    }

    public void Setup(bool isTurnStart) {
        if (isTurnStart) {
            infoTxt.text = TextManager.GetText("UI_NewTurn");
        }
        else {
            infoTxt.text = TextManager.GetText("UI_BattleStart");
        }
    }
}
