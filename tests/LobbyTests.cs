/*
 * Drives the game with Game.Start, Game.Restart and Game.Run command strings ("call Type.Method",
 * "frames N") and checks what the lobby shows: the scene, the start screen, the music clip, the
 * locked-button tips, the mute switches and the settings screen opened from battle. The Music
 * property reads the private music source through Ui.Field, so renaming that field breaks every
 * music check. The battle-settings test must keep its order: lobby, endless battle, restart, back
 * to the lobby, then explore mode. It waits on each scene load with Ui.RunUntilLoaded.
 */
using System.Collections.Generic;
using System.IO;
using echo.common.structures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start, the lobby's locked buttons and the settings.
public class LobbyTests
{
    static AudioManager Audio { get { return Singleton<AudioManager>.Instance; } }

    /// <summary>The name of the clip the music source holds.</summary>
    static string Music { get { return Ui.Field<AudioSource>(Audio, "m_musicSource").clip.name; } }

    [Fact]
    public void StartBootsToTheLobbyWithStartUIAndItsMusic()
    {
        Game.Start();

        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.NotNull(UIManager.GetUI<StartUI>());
        Assert.Equal("Eye of Forgiveness", Music);
        // GameBase outlived the Start scene with the UI root and the audio sources it wired.
        Transform game = GameObject.Find("GameBase").transform;
        // StartUI sits exactly three transforms below GameBase, so adding or removing a layer
        // under the UI root fails this check.
        Assert.Same(game, UIManager.GetUI<StartUI>().transform.parent.parent.parent);
        Assert.NotNull(game.GetComponentInChildren<AudioSource>());
        // Starting the game writes the base save as saves/phoenix.basegamedata under
        // persistentDataPath, the naming that SaveRunTests.SaveFile also builds.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "saves", "phoenix.basegamedata")));
    }

    [Fact]
    public void LockedButtonsShowTheirTipForASecond()
    {
        Game.Start();
        var buttons = new Dictionary<string, string>
        {
            ["BtnClickUnits"] = "UI_Lock_Units", ["BtnClickTalents"] = "UI_Lock_Talents", ["BtnClickRune"] = "UI_Lock_Rune",
            ["BtnClickBackpack"] = "UI_Lock_Backpack", ["BtnClickStore"] = "UI_Lock_Store", ["BtnClickCoin"] = "UI_Lock_Coin",
            ["BtnClickGem"] = "UI_Lock_Gem", ["BtnClickSoon"] = "UI_Lock_CommingSoon",
        };
        foreach (var button in buttons)
        {
            // Frames run at 1/30 s each, so the tip is still up after 28 frames and gone 3 frames
            // later, which brackets its life at about a second. Each pass of the loop therefore
            // starts with no tip on screen.
            Game.Run("call StartUI." + button.Key, "frames 28");
            TipMessageUI tip = Assert.Single(Object.FindObjectsOfType<TipMessageUI>());
            Assert.Equal(TextManager.GetText(button.Value), tip.msgTxt.text);
            // Fails if the tip shows the raw text key instead of the looked-up text.
            Assert.NotEqual(button.Value, tip.msgTxt.text);
            Game.Run("frames 3");
            Assert.Empty(Object.FindObjectsOfType<TipMessageUI>());
        }
    }

    [Fact]
    public void MuteSwitchesAreRememberedAcrossARestart()
    {
        Game.Start();
        Game.Run("call StartUI.BtnClickSetting");
        SettingUI setting = UIManager.GetUI<SettingUI>();
        Assert.False(setting.restartBtn.activeSelf || setting.returnLobbyBtn.activeSelf);
        Assert.True(setting.musicSliderButton.IsOn && setting.audioSliderButton.IsOn);
        // SliderButton#0 and #1 are the music and sound switches, as the mute checks after them
        // show. The 4 frames let the 0.1 s slide finish, because the switch reports its value only
        // at the end.
        Game.Run("call SliderButton#0.OnClickHandler", "call SliderButton#1.OnClickHandler", "frames 4");
        Assert.True(Audio.IsMusicMute && Audio.IsAudioMute);

        // Mute state survives a restart, and the reopened switches are read from it, so both show
        // off.
        Game.Restart();
        Assert.True(Audio.IsMusicMute && Audio.IsAudioMute);
        Game.Run("call StartUI.BtnClickSetting");
        setting = UIManager.GetUI<SettingUI>();
        Assert.False(setting.musicSliderButton.IsOn || setting.audioSliderButton.IsOn);
        Game.Run("call SliderButton#0.OnClickHandler", "frames 4");
        Assert.False(Audio.IsMusicMute);
        Assert.True(Audio.IsAudioMute);
        // Unmuting music stores 0 under the music mute key in PlayerPrefs, which is where the
        // restart above read the state from.
        Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.Music_MUTE_KEY_NAME));
    }

    [Fact]
    public void SettingsInBattleRestartTheModeAndReturnToTheLobby()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode");
        // RunUntilLoaded returns the percentages LoadUI showed, so requiring "100%" checks that
        // the bar reached its end before the screen closed.
        Assert.Contains("100%", Ui.RunUntilLoaded("Battle"));
        Assert.Equal("Kings Trailer", Music);
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 300");
        BattleData lost = BattleMono.GetSystem<BaseBattleLogic>().BattleData;
        // 300 frames with an empty board lose the first wave: the wave moves to 2 and HP falls
        // below the 30 a fresh run starts with.
        Assert.True(lost.Wave == 2 && lost.Hp < 30);

        Game.Run("call PlayerStatusUI.OnClickSettingBtn");
        SettingUI setting = UIManager.GetUI<SettingUI>();
        // Opened from battle, the settings screen shows Restart and Return to lobby, which the
        // lobby version hides.
        Assert.True(setting.restartBtn.activeSelf && setting.returnLobbyBtn.activeSelf);
        Game.Run("call SettingUI.OnClickRestart");
        Assert.Null(UIManager.GetUI<SettingUI>());
        Assert.Contains("100%", Ui.RunUntilLoaded("Battle"));
        BattleData fresh = BattleMono.GetSystem<BaseBattleLogic>().BattleData;
        Assert.True(fresh.Wave == 1 && fresh.Hp == 30);
        // Restart rebuilds the same mode, so the battle logic is still the endless one.
        Assert.IsType<EndlessBattleLogic>(BattleMono.GetSystem<BaseBattleLogic>());

        Game.Run("call PlayerStatusUI.OnClickSettingBtn", "call SettingUI.OnClickReturnLobby");
        Assert.Contains("100%", Ui.RunUntilLoaded("Lobby"));
        Assert.NotNull(UIManager.GetUI<StartUI>());
        Assert.Equal("Eye of Forgiveness", Music);

        // The explore map's bar opens the same settings with the battle buttons.
        Game.Run("call StartUI.OnClickStartExploreMode");
        // Only the finished load is awaited here; the percentages are not checked.
        Ui.RunUntilLoaded("Battle");
        Game.Run("call ExploreMapUI.OnClickSettingBtn");
        Assert.True(UIManager.GetUI<SettingUI>().restartBtn.activeSelf);
        Game.Run("call SettingUI.OnClickRestart");
        Ui.RunUntilLoaded("Battle");
        Assert.NotNull(UIManager.GetUI<ExploreMapUI>());
    }
}
