/*
 * Tests the UI stack and scene behaviours on a started game. UIManager is checked for opening,
 * closing and modal backgrounds, and ResourceManager for prefab loading and unloading. The
 * per-frame components covered are camera follow, rotation, projectile flight, spawn points,
 * button press scaling, text binding and slider switches. Timing checks count frames through
 * Game.Run at 1/30 s each. Ui holds two helpers that LobbyTests uses too: Field reads a field by
 * reflection, and RunUntilLoaded steps frames until a scene load finishes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using echo.common.structures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// UIManager, UIModelBG, ResourceManager, and the scene and UI behaviours.
public class UITests
{
    static AudioManager Audio { get { return Singleton<AudioManager>.Instance; } }

    [Fact]
    public void OpeningTwiceGivesOneScreenAndClosingCallsOnCloseAndFreesIt()
    {
        Game.Start();
        SettingUI setting = UIManager.OpenUI<SettingUI>();
        // OpenUI on a screen that is already open returns the existing instance.
        Assert.Same(setting, UIManager.OpenUI<SettingUI>());
        Assert.Single(Object.FindObjectsOfType<SettingUI>());
        Assert.Equal("StackNormal", setting.transform.parent.name);
        // The close sound is played by CloseUI itself, but the screen object is only destroyed one
        // frame later.
        Assert.False(Audio.CheckAudioSingle("UI_CommonClose"));

        UIManager.CloseUI<SettingUI>();
        Assert.False(UIManager.CheckUI<SettingUI>());
        Assert.True(Audio.CheckAudioSingle("UI_CommonClose"));
        Game.Run("frames 1");
        // Unity's overloaded == reports a destroyed object as null even though the reference is
        // still held.
        Assert.True(setting == null);
        Assert.Empty(Object.FindObjectsOfType<SettingUI>());
        Assert.NotSame(setting, UIManager.OpenUI<SettingUI>());
    }

    [Fact]
    public void AModalScreenGetsABackgroundAndAClickOnItClosesTheScreen()
    {
        Game.Start();
        SettingUI setting = UIManager.OpenUI<SettingUI>();
        UIModelBG bg = Assert.Single(Object.FindObjectsOfType<UIModelBG>());
        Assert.Same(setting.transform.parent, bg.transform.parent);
        Game.Run("frames 13");
        // After 13 frames, about 0.43 s, the background has faded in to alpha 0.25, compared to 3
        // decimals.
        Assert.Equal(0.25f, bg.image.color.a, 3);

        Game.Run("call UIModelBG.OnClick", "frames 1");
        Assert.False(UIManager.CheckUI<SettingUI>());
        Assert.Empty(Object.FindObjectsOfType<UIModelBG>());

        // A TypeModelStay screen gets a background that does not close it.
        UIManager.OpenUI<ExploreResultUI>();
        // The same click that closed the settings screen leaves this screen and its background in
        // place.
        Game.Run("call UIModelBG.OnClick", "frames 1");
        Assert.True(UIManager.CheckUI<ExploreResultUI>());
        Assert.Single(Object.FindObjectsOfType<UIModelBG>());
    }

    [Fact]
    public void ResourceManagerLoadsAllocatesAndUnloadsAPrefabDescription()
    {
        Game.Start();
        const string path = "Prefab/Skill/Prj_Ultrasonic";
        GameObject template = (GameObject)ResourceManager.LoadPrefabSync(path);
        // Loads are cached, so the same path returns the same template object.
        Assert.Same(template, ResourceManager.LoadPrefabSync(path));
        GameObject copy = ResourceManager.AllocObjectSync(path);
        Assert.NotSame(template, copy);
        // This range of 8 is the distance the projectile later flies in the behaviours test.
        Assert.Equal(8, copy.GetComponent<Action_Straight>().Range);
        Assert.Same(copy.transform, copy.GetComponentInChildren<SkillTrigger>().transform.parent);

        // Unloading without unloadAll keeps the asset; with it the asset is destroyed, the copies stay.
        ResourceManager.UnloadAssetBundle(path, false);
        Assert.Same(template, ResourceManager.LoadPrefabSync(path));
        ResourceManager.UnloadAssetBundle(path, true);
        // With unloadAll the loaded template is destroyed, and Unity's == reports it as null,
        // while the instantiated copy lives on.
        Assert.True(template == null);
        Assert.True(copy != null);
        GameObject reloaded = (GameObject)ResourceManager.LoadPrefabSync(path);
        Assert.True(reloaded != null && reloaded != template);
    }

    [Fact]
    public void SceneBehavioursFollowPlaceSpinHandOutAndFly()
    {
        Game.Start();
        CameraCtr follow = new GameObject("CameraCtr").AddComponent<CameraCtr>();
        follow.Node = new GameObject("Node").transform;
        follow.Node.position = new Vector3(10, 0, 0);
        follow.FollowLerp = 5;
        follow.Init(Vector3.zero);
        CameraRoot root = new GameObject("CameraRoot").AddComponent<CameraRoot>();
        Rotate rotate = new GameObject("Rotate").AddComponent<Rotate>();
        Action_Straight flight = ResourceManager.AllocObjectSync("Prefab/Skill/Prj_Ultrasonic").GetComponent<Action_Straight>();
        flight.Direction = Vector3.forward;
        int stops = 0;
        flight.StopAction += () => stops++;

        Game.Run("frames 1");
        // The gap 10 times FollowLerp 5 times one frame's 1/30 s.
        Assert.Equal(10 * 5 / 30f, follow.transform.position.x, 3);
        Game.Run("frames 29");
        // The step scales with the remaining gap, so after 29 more frames the follower is within
        // half a unit of the node but has not passed it.
        Assert.InRange(follow.transform.position.x, 9.5f, 10f);
        Assert.True((root.transform.position - new Vector3(6, 10.5f, 5.42f)).magnitude < 1e-4f);
        // After 30 frames the Rotate component's yaw reads 100 degrees, checked to 1 decimal.
        Assert.Equal(100f, rotate.transform.eulerAngles.y, 1);
        // The projectile flew its 8 units, stopped once and vanishes after its 0.5 s delay.
        Assert.Equal(1, stops);
        Assert.InRange(flight.transform.position.z, 8f, 8.41f);
        Game.Run("frames 10");
        // StopAction is not raised again when the projectile is destroyed.
        Assert.True(flight == null);
        Assert.Equal(1, stops);

        MapCtr map = new GameObject("MapCtr").AddComponent<MapCtr>();
        map.EnemyBorns = Enumerable.Range(0, 3).Select(i => new GameObject("Born" + i).transform).ToArray();
        map.Init();
        // Spawn points are handed out from last to first and then wrap around: Born2, Born1,
        // Born0, then Born2 again.
        Assert.Equal(new[] { "Born2", "Born1", "Born0", "Born2" }, Enumerable.Range(0, 4).Select(i => map.GetEnemyBornPoint().name));
    }

    [Fact]
    public void UIBehavioursScaleOnPressShowTextAndSlide()
    {
        Game.Start();
        UIButtonEffect button = Object.FindObjectsOfType<UIButtonEffect>().First(b => b.name == "EndlessBtn");
        button.OnPointerDown(null);
        Game.Run("frames 4");
        // Pressing scales the button to 0.9 within 4 frames, and releasing brings it back to 1.
        Assert.Equal(0.9f, button.transform.localScale.x, 3);
        button.OnPointerUp(null);
        Game.Run("frames 4");
        Assert.Equal(1f, button.transform.localScale.x, 3);

        Assert.Equal(TextManager.GetText("UI_Start_Endless"), button.transform.Find("Label/text").GetComponent<Text>().text);
        UITextBinder binder = new GameObject("Binder").AddComponent<UITextBinder>();
        binder.textID = "Fate_Human_Effect";
        Game.Run("frames 1");
        // The binder turns the escaped "\n" sequences from the text table into real line breaks.
        Assert.Equal(TextManager.GetText("Fate_Human_Effect").Replace("\\n", "\n"), binder.GetComponent<Text>().text);
        Assert.Contains("\n", binder.text.text);

        // The switch slides over 0.1 s and reports its new value (the music mute) at the end.
        Game.Run("call StartUI.BtnClickSetting");
        SliderButton music = UIManager.GetUI<SettingUI>().musicSliderButton;
        Game.Run("call SliderButton#0.OnClickHandler", "frames 1");
        // One frame into the slide, the handle lies strictly between the two ends at ±40, and the
        // switch still reports its old value.
        Assert.InRange(music.handler.transform.localPosition.x, -39f, 39f);
        Assert.True(music.IsOn && !Audio.IsMusicMute && music.closeImg.gameObject.activeSelf);
        Game.Run("frames 3");
        Assert.Equal(-40f, music.handler.transform.localPosition.x, 3);
        Assert.True(!music.IsOn && Audio.IsMusicMute);
        // The close image is fully shown when the switch is off and fully hidden when it is on.
        Assert.Equal(1f, music.closeImg.color.a, 3);
        Game.Run("call SliderButton#0.OnClickHandler", "frames 4");
        Assert.Equal(40f, music.handler.transform.localPosition.x, 3);
        Assert.True(music.IsOn && !Audio.IsMusicMute);
        Assert.Equal(0f, music.closeImg.color.a, 3);
    }
}

static class Ui
{
    public static T Field<T>(object target, string name)
    {
        // GetField returns null for an unknown name, so a misspelt field makes GetValue throw
        // rather than return a default.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// Runs frames until the scene is active and LoadUI has closed; answers the percentages LoadUI showed.
    /// </summary>
    public static List<string> RunUntilLoaded(string scene)
    {
        List<string> shown = new List<string>();
        // The loop stops once the scene is active and LoadUI has closed, or after 300 frames (10 s
        // at 1/30 s a frame). The asserts below then fail a load that ran out of time.
        for (int i = 0; i < 300 && (SceneManager.GetActiveScene().name != scene || UIManager.CheckUI<LoadUI>()); i++)
        {
            Game.Run("frames 1");
            LoadUI load = UIManager.GetUI<LoadUI>();
            if (load != null)
            {
                // The text is recorded once per frame, so the same percentage can appear several
                // times.
                shown.Add(load.loadPercentTxt.text);
            }
        }
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.False(UIManager.CheckUI<LoadUI>());
        return shown;
    }
}
