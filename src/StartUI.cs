/*
 * Main menu screen. Opening it starts the background music. The two mode buttons start an endless
 * or explore game through ModeManager, play the click sound and close the menu. The feature
 * buttons only show a localized locked tip with the same sound, and the settings button opens
 * SettingUI.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class StartUI : UIBase
{
    public Image playerIcon;
    public Text playerName;
    public Text playerLevel;
    public Text playerExpNum;
    public Slider playerExpSlider;

    public Text coinNum;
    public Text gemNum;

    public override void OnOpen()
    {
        base.OnOpen();
        Singleton<AudioManager>.Instance.PlayMusic("Eye of Forgiveness", false);
    }

    private void FreshPlayerInfo()
    {

    }

    private void FreshMoneyInfo()
    {

    }


    public void OnClickStartEndlessMode()
    {
        Singleton<ModeManager>.Instance.StartGame(GameMode.Endless);
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
        Close();
    }
	public void OnClickStartExploreMode()
	{
		Singleton<ModeManager>.Instance.StartGame(GameMode.Explore);
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
        Close();
	}

    public void BtnClickUnits()
	{
        // Each feature button looks up its own text key, so changing a tip means changing that
        // key's localized text.
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Units"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }
    public void BtnClickTalents()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Talents"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
	}
    public void BtnClickRune()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Rune"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }
    public void BtnClickBackpack()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Backpack"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }
    public void BtnClickStore()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Store"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public void BtnClickCoin()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Coin"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }
    public void BtnClickGem()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_Gem"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public void BtnClickSetting()
    {
        // Unlike the other buttons, this one plays no click sound and leaves the menu open.
        UIManager.OpenUI<SettingUI>().OnOpen();
    }

    public void BtnClickSoon()
    {
        UIManager.ShowTip(TextManager.GetText("UI_Lock_CommingSoon"));
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

}
