/*
 * Drives a dialog event panel. Setup fills the title, the description and up to choiceBtns.Length
 * choice buttons, and each button passes its index to DialogSystem.ChoiceDialog. The outcome
 * arrives as an "ExploreDialogResult" message. Its handler hides the choice group, shows the
 * result group, and fills in either a numeric resource effect or a role effect. OnClickFinish asks
 * DialogSystem to finish, and the panel closes only when the "ExploreDialogOver" message arrives.
 * OnOpen and OnClose add and remove these two observers as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using echo.common.structures;

public class DialogUI : UIBase
{
    public Transform choiceGroup;
    public Transform resultGroup;

    public Text titleTxt;
    public Text desTxt;
    public Text resTxt;

    public Button[] choiceBtns;
    public Text[] choiceTxts;

    public Transform baseEffectGroup;
    public Image baseEffectIconImg;
    public Text baseEffectCountTxt;

    public Text roleEffectTxt;
    public Image roleIcon;

    public Text noEffectTxt;

    /// <summary>
    /// Atlas sprite path for each numeric resource type, looked up by ShowBaseEffect. It covers the
    /// same five types that ObserverDialogResult sends there.
    /// </summary>
    Dictionary<int, string> m_icons = new Dictionary<int, string>
    {
        {(int)DialogResTypes.Coin,    "Explore/level_icon_baseincome"},
        {(int)DialogResTypes.HP,        "Explore/level_icon_hp"},
        {(int)DialogResTypes.BaseIncome,    "Explore/level_icon_baseincome"},
        {(int)DialogResTypes.Interest, "Explore/level_icon_interest"},
        {(int)DialogResTypes.Exp, "Explore/level_icon_exp"},
    };

    /// <summary>
    /// Each numeric type owns two adjacent text keys: type*2-1 for a loss and type*2 for a gain.
    /// For example, a type with value 3 uses key 5 for the loss text and key 6 for the gain text.
    /// Odd and even keys never collide, so distinct types keep distinct keys.
    /// </summary>
    Dictionary<int, string> m_baseDecs = new Dictionary<int, string>
    {
        {(int)DialogResTypes.Coin *2 - 1, "UI_dialog_icon_1"},
        {(int)DialogResTypes.Coin *2,"UI_dialog_icon_2"},

        {(int)DialogResTypes.HP *2 -1, "UI_dialog_hp_1"},
        {(int)DialogResTypes.HP *2,"UI_dialog_hp_2"},

        {(int)DialogResTypes.BaseIncome *2 -1, "UI_dialog_income_1"},
        {(int)DialogResTypes.BaseIncome *2,"UI_dialog_income_2"},

        {(int)DialogResTypes.Interest *2 -1, "UI_dialog_interest_1"},
        {(int)DialogResTypes.Interest *2,"UI_dialog_interest_2"},

        {(int)DialogResTypes.Exp *2 -1, "UI_dialog_exp_1"},
        {(int)DialogResTypes.Exp *2,"UI_dialog_exp_2"},
    };

    /// <summary>
    /// Format keys for role effects, looked up by the type value itself in ShowOtherEffect, where
    /// string.Format fills in the role's localized name.
    /// </summary>
    Dictionary<int, string> m_decs = new Dictionary<int, string>
    {
        {(int)DialogResTypes.GainRandomRole, "UI_dialog_addRole"},
        {(int)DialogResTypes.LoseRandomRole, "UI_dialog_loseRole"},
        {(int)DialogResTypes.UpgradeRandomRole, "UI_dialog_upgradeRole"},
        {(int)DialogResTypes.DowngradeRandomRole, "UI_dialog_downgradeRole"},
    };

    public override void OnOpen()
    {
        // Fetched once and captured by every button listener below.
        DialogSystem dialogSys = BattleMono.GetSystem<DialogSystem>();
        for (int i = 0; i < choiceBtns.Length; ++i)
        {
            // Copies the loop counter so each closure keeps its own index. Capturing i directly
            // would hand every button the final value, choiceBtns.Length.
            int choiceIndex = i;
            // Clearing first stops listeners from piling up when the panel is opened again.
            choiceBtns[i].onClick.RemoveAllListeners();
            choiceBtns[i].onClick.AddListener(() => { dialogSys.ChoiceDialog(choiceIndex); });
        }

        Singleton<MsgManager>.Instance.AddObserver("ExploreDialogResult", ObserverDialogResult);
        Singleton<MsgManager>.Instance.AddObserver("ExploreDialogOver", ObserverDialogOver);

        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("ExploreDialogResult", ObserverDialogResult);
        Singleton<MsgManager>.Instance.RemoveObserver("ExploreDialogOver", ObserverDialogOver);

        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    /// <summary>
    /// Builds only the choice view. The result view waits for the result message.
    /// </summary>
    public void Setup(DialogInfoCfg dialogCfg)
    {
        ShowChoiceGroup(dialogCfg);
    }

    void ShowChoiceGroup(DialogInfoCfg dialogCfg)
    {
        choiceGroup.gameObject.SetActive(true);
        resultGroup.gameObject.SetActive(false);

        // Name and Describe are text keys resolved through TextManager.
        titleTxt.text = TextManager.GetText(dialogCfg.Name);
        desTxt.text = TextManager.GetText(dialogCfg.Describe);

        for (int i = 0; i < choiceBtns.Length; ++i)
        {
            // Buttons beyond the configured choice count are hidden. Choices beyond the button
            // count are never shown.
            if (i < dialogCfg.Choices.Length)
            {
                choiceBtns[i].gameObject.SetActive(true);
                // The text must be set before sizing, because the width reads this text's
                // preferredWidth. The width is text width plus 80, but at least 480, with height
                // 100: a 300-wide text gives 480, and a 450-wide text gives 530.
                choiceTxts[i].text = TextManager.GetText(dialogCfg.Choices[i].text);

                (choiceBtns[i].transform as RectTransform).sizeDelta = new Vector2(Mathf.Max(480, choiceTxts[i].preferredWidth + 80), 100);
            }
            else
            {
                choiceBtns[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Payload order is [0] the result text key, [1] a DialogResTypes value, [2] the effect value.
    /// That value is an int for the five numeric types; otherwise it is null or a RoleCfg.
    /// </summary>
    void ObserverDialogResult(object[] data)
    {
        resTxt.text = TextManager.GetText((string)data[0]);
        DialogResTypes restype = (DialogResTypes)data[1];
        // The five numeric resources go to ShowBaseEffect, and every other type goes to
        // ShowOtherEffect.
        if (restype == DialogResTypes.Coin
            || restype == DialogResTypes.BaseIncome
            || restype == DialogResTypes.HP
            || restype == DialogResTypes.Exp
            || restype == DialogResTypes.Interest)
        {
            ShowBaseEffect(restype, (int)data[2]);
        }
        else
        {
            ShowOtherEffect(restype, data[2]);
        }

        // The view switches only after the effect has been filled in.
        choiceGroup.gameObject.SetActive(false);
        resultGroup.gameObject.SetActive(true);
    }
    void ObserverDialogOver(object[] data)
    {
        Close();
    }

    /// <summary>
    /// This only notifies DialogSystem. The panel itself closes when "ExploreDialogOver" arrives.
    /// </summary>
    public void OnClickFinish()
    {
        BattleMono.GetSystem<DialogSystem>().FinishDialog();
    }

    /// <summary>
    /// The sign of val picks the text. Zero or more uses key type*2 with val. A negative val uses
    /// type*2-1 with -val, so the shown number is never negative; for example, -3 formats 3 into
    /// the loss text.
    /// </summary>
    void ShowBaseEffect(DialogResTypes type, int val)
    {
        baseEffectGroup.gameObject.SetActive(true);
        roleEffectTxt.gameObject.SetActive(false);
        noEffectTxt.gameObject.SetActive(false);

        baseEffectIconImg.sprite = AtlasManager.GetSprite(m_icons[(int)type]);

        if (val >= 0)
        {
            baseEffectCountTxt.text = string.Format(TextManager.GetText(m_baseDecs[(int)type  * 2]), val);
        }
        else
        {
            baseEffectCountTxt.text = string.Format(TextManager.GetText(m_baseDecs[(int)type * 2 - 1]), -val);
        }
        // Fits the label to its text width at height 68, which works only after the text is
        // assigned.
        baseEffectCountTxt.GetComponent<RectTransform>().sizeDelta = new Vector2(baseEffectCountTxt.preferredWidth, 68);
    }

    /// <summary>
    /// A null obj shows the "UI_dialog_none" text. Otherwise obj is read as a RoleCfg, and its
    /// localized name goes into the m_decs text for this type, alongside its icon.
    /// </summary>
    public void ShowOtherEffect(DialogResTypes type, object obj)
    {
        baseEffectGroup.gameObject.SetActive(false);
        if (obj == null)
        {
            noEffectTxt.gameObject.SetActive(true);
            roleEffectTxt.gameObject.SetActive(false);
            noEffectTxt.text = TextManager.GetText("UI_dialog_none");
        }
        else
        {
            noEffectTxt.gameObject.SetActive(false);
            roleEffectTxt.gameObject.SetActive(true);
            RoleCfg roleCfg = obj as RoleCfg;
            roleEffectTxt.text = string.Format(
                TextManager.GetText(m_decs[(int)type]),
                TextManager.GetText(roleCfg.Name)
            );
            roleIcon.sprite = AtlasManager.GetSprite(roleCfg.Icon);
        }
    }
}
