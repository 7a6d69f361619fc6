/*
 * Settings panel: two slider buttons show and set the music and sound mute flags in inverted form.
 * Restart and return-to-lobby are offered only in the scene named Battle, and the panel closes
 * itself after either action.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingUI : UIBase
{
    public SliderButton musicSliderButton;
    public SliderButton audioSliderButton;
    public GameObject restartBtn;
    public GameObject returnLobbyBtn;
    public override void OnOpen()
    {
        base.OnOpen();
        
        // IsOn is the inverse of mute, so a muted track shows as off.
        musicSliderButton.IsOn = !Singleton<AudioManager>.Instance.IsMusicMute;
        audioSliderButton.IsOn = !Singleton<AudioManager>.Instance.IsAudioMute;
        // Assigned rather than added, so reopening the panel replaces the handlers instead of
        // stacking them.
        musicSliderButton.onValueChanged = OnClickMusicToggle;
        audioSliderButton.onValueChanged = OnClickAudioToggle;
        // Matches the scene by name; in any other scene both buttons are hidden.
        if (SceneManager.GetActiveScene().name == "Battle")
        {
            restartBtn.SetActive(true);
            returnLobbyBtn.SetActive(true);
        }
        else
        {
            restartBtn.SetActive(false);
            returnLobbyBtn.SetActive(false);
        }

        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();
        
        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public void OnClickRestart()
    {
        Singleton<ModeManager>.Instance.RestartGame();
        Close();
    }

    public void OnClickReturnLobby()
    {
        Singleton<ModeManager>.Instance.ReturnLobby();
        Close();
    }

    public void OnClickMusicToggle(bool isOn)
    {
        Singleton<AudioManager>.Instance.IsMusicMute = !isOn;
    }

    public void OnClickAudioToggle(bool isOn)
    {
        Singleton<AudioManager>.Instance.IsAudioMute = !isOn;
    }
}
