/*
 * Loading screen: UpdateProgress shows whole percent on the bar and label and darkens the cover
 * image. FadeClose hides the background, then closes after a 0.25s fade of the cover.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadUI : UIBase
{
    public Transform bgGroup;
    public Slider loadBarSlider;
    public Text loadPercentTxt;
    public Image initCorverImg;


    public void UpdateProgress(float realProgress, float colorFadeIn)
    {
        // A progress of 57.9 shows 57% and sets the slider to 0.57.
        loadBarSlider.value = Mathf.FloorToInt(realProgress) / 100f;
        loadPercentTxt.text = Mathf.FloorToInt(realProgress) + "%";

        if (colorFadeIn > 0.001f)
        {
            // The Lerp factor colorFadeIn/0.25 clamps at 1, so a value of 0.25 or more turns the
            // cover black at once.
            initCorverImg.color = Color.Lerp(initCorverImg.color, Color.black, colorFadeIn / 0.25f);
        }
    }

    public void FadeClose()
    {
        bgGroup.gameObject.SetActive(false);
        initCorverImg.DOFade(0, 0.25f).onComplete = () =>
        {
            Close();
        };
    }
}
