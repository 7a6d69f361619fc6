/*
 * Brief win or lose banner. OnOpen runs a 1.4s sequence that fades in, holds, fades out and then
 * closes the panel, while sliding it from x -100 to 0 on entry and out to x 100.
 */
using DG.Tweening;
using UnityEngine;

public class RoundResultUI : UIBase
{
    public CanvasGroup canvasGroup;

    public GameObject winGroup;
    public GameObject loseGroup;
    public override void OnOpen()
    {
        base.OnOpen();
        canvasGroup.alpha = 0;
        canvasGroup.transform.localPosition = new Vector3(-100, 320, 0);
        Sequence seq = DOTween.Sequence();
        seq.Append(canvasGroup.DOFade(1, 0.2f));
        seq.AppendInterval(1);
        seq.Append(canvasGroup.DOFade(0, 0.2f));
        seq.AppendCallback(Close);
        
        // Inserted at fixed times, so the slide-out at 1.2s begins together with the fade-out.
        seq.Insert(0, canvasGroup.transform.DOLocalMoveX(0,0.1f));
        seq.Insert(1.2f, canvasGroup.transform.DOLocalMoveX(100,0.1f));
    }

    public override void OnClose()
    {
        base.OnClose();
       
    }

    public void Setup(bool isWin)
    {
        winGroup.SetActive(isWin);
        loseGroup.SetActive(!isWin);
    }
}
