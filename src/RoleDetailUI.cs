/*
 * Detail panel for either a live role or a role config. It fills the frame, name, stars and stats,
 * then lays out the skill slots: the power skill goes in slot 0, fates follow, and any remaining
 * slots are cleared. Clicking a slot calls ShowSkill, which fades in that slot's name, description
 * and effect text; clicking the selected slot again calls HideSkill. m_curSkills and m_fates hold
 * the ids behind the slots, and m_curIndex records the shown slot, so Setup must run before any
 * slot is clicked.
 */
using DG.Tweening;
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class RoleDetailUI : UIBase
{
    public RoleDetailSkillItem[] skillItems;
    public Image frameImg;
    public Image iconImg;
    public Text nameTxt;
    public Transform starParent;
    public Text healthTxt,attackTxt,armorTxt,dodgeTxt,criticalDmgTxt,attackSpeedTxt,attackRangeTxt,criticalTxt;

    public CanvasGroup skillCanvasGroup;
    public Text skillNameTxt,skillDecTxt,skillEffectTxt;
    /// <summary>
    /// -1 means no skill description is shown.
    /// </summary>
    private int m_curIndex = -1;
    private Role m_Role;
    private string[] m_curSkills;
    private string[] m_fates;

    public override void OnOpen()
    {
        base.OnOpen();
        int i = 0;
        foreach (var item in skillItems)
        {
            // Copies the loop counter so each listener keeps its own slot number instead of the
            // final value of i.
            int index = i;
            item.button.onClick.AddListener(() =>
            {
                // Clicking a different slot switches to it; clicking the shown slot hides the
                // description.
                if (m_curIndex != index)
                {
                    ShowSkill(index);
                }
                else
                {
                    HideSkill();
                }
            });
            i++;
        }
        
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();
        
        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public void Setup(object roleOrCfg)
    {
        // A live Role shows stats from GetProperty. Any other object is cast with as, which yields
        // null for non-RoleCfg types, and shows base config values.
        if (roleOrCfg is Role role)
        {
            InitRoleDetail(role);
        }
        else
        {
            InitConfigDetail(roleOrCfg as RoleCfg);
        }
    }

    private void InitRoleDetail(Role role)
    {
        m_Role = role;
        frameImg.color = BattleMono.Instance.RareColors[role.Config.Rare - 1];
        iconImg.sprite = AtlasManager.GetSprite(role.Config.Icon);
        nameTxt.text = TextManager.GetText(role.Config.Name);
        int lv = role.Config.Level;
        for (int i = 0; i < starParent.childCount; i++)
        {
            starParent.GetChild(i).gameObject.SetActive(i < lv);
        }

        healthTxt.text = role.GetProperty(PropertyType.Health).ToString();
        attackTxt.text = role.GetProperty(PropertyType.Attack).ToString();
        armorTxt.text = role.GetProperty(PropertyType.Armor).ToString();
        dodgeTxt.text = role.GetProperty(PropertyType.Dodge).ToString() + "%";
        // The value is multiplied by 100 and 100 is added, so 0.5 displays as 150%.
        criticalDmgTxt.text = (role.GetProperty(PropertyType.CriticalDamage) * 100 + 100).ToString() + "%";
        // Displayed in seconds as 500 / (speed + 200) with two decimals: speed 50 gives 2.00s, and
        // speed 0 gives 2.50s.
        attackSpeedTxt.text = (500 / (role.GetProperty(PropertyType.AttackSpeed) + 200f)).ToString("f2")+"s";
        attackRangeTxt.text = role.GetProperty(PropertyType.AttackRange).ToString() + "m";
        criticalTxt.text = role.GetProperty(PropertyType.Critical).ToString() + "%";
        
        var powerSkill =role.Config.PowerSkill;
        
        // Only the power skill fills the skill part, so fates start at slot 1.
        m_curSkills = new string[] {powerSkill};

        m_fates = role.Config.Fates;
        for (int i = 0; i < skillItems.Length; i++)
        {
            if (i < m_curSkills.Length)
            {
                var id = m_curSkills[i];
                var skillCfg = ConfigManager.GetConfigByID<SkillCfg>(id);
                skillItems[i].Setup(skillCfg);
            }
            else if (i - m_curSkills.Length < m_fates.Length)
            {
                // Fate slots are offset by the skill count: with one skill, slot 2 shows
                // m_fates[1].
                var id = m_fates[i - m_curSkills.Length];
                var skillCfg = ConfigManager.GetConfigByID<FateCfg>(id);
                skillItems[i].Setup(skillCfg);
            }
            else
            {
                // Slots beyond the skill and fate count are cleared, and their buttons are
                // disabled.
                skillItems[i].Clear();
            }
        }
        
        // The panel opens with the power skill description shown.
        ShowSkill(0);
    }

    private void InitConfigDetail(RoleCfg roleCfg)
    {
        // Same layout as InitRoleDetail, but from raw config values; m_Role is not assigned here.
        frameImg.color = BattleMono.Instance.RareColors[roleCfg.Rare - 1];
        iconImg.sprite = AtlasManager.GetSprite(roleCfg.Icon);
        nameTxt.text = TextManager.GetText(roleCfg.Name);
        int lv = roleCfg.Level;
        for (int i = 0; i < starParent.childCount; i++)
        {
            starParent.GetChild(i).gameObject.SetActive(i < lv);
        }

        healthTxt.text = roleCfg.Health.ToString();
        attackTxt.text = roleCfg.Attack.ToString();
        armorTxt.text = roleCfg.Armor.ToString();
        dodgeTxt.text = roleCfg.Dodge.ToString() + "%";
        criticalDmgTxt.text = (roleCfg.CriticalDamage * 100 + 100).ToString() + "%";
        attackSpeedTxt.text = (500 / (roleCfg.AttackSpeed + 200f)).ToString("f2")+"s";
        attackRangeTxt.text = roleCfg.AttackRange.ToString() + "m";
        criticalTxt.text = roleCfg.Critical.ToString() + "%";
        
        var powerSkill =roleCfg.PowerSkill;
        
        m_curSkills = new string[] {powerSkill};

        m_fates = roleCfg.Fates;
        for (int i = 0; i < skillItems.Length; i++)
        {
            if (i < m_curSkills.Length)
            {
                var id = m_curSkills[i];
                var skillCfg = ConfigManager.GetConfigByID<SkillCfg>(id);
                skillItems[i].Setup(skillCfg);
            }
            else if (i - m_curSkills.Length < m_fates.Length)
            {
                var id = m_fates[i - m_curSkills.Length];
                var skillCfg = ConfigManager.GetConfigByID<FateCfg>(id);
                skillItems[i].Setup(skillCfg);
            }
            else
            {
                skillItems[i].Clear();
            }
        }
        
        ShowSkill(0);
    }

    private void ShowSkill(int index)
    {
        m_curIndex = index;
        // Drops a pending fade-out; fades in only when hidden or fading, so switching slots while
        // visible does not restart the fade.
        skillCanvasGroup.DOKill();
        if (!skillCanvasGroup.gameObject.activeInHierarchy || skillCanvasGroup.alpha < 1)
        {
            skillCanvasGroup.gameObject.SetActive(true);
            skillCanvasGroup.DOFade(1, 0.2f);
        }
        // The index picks a skill first, then a fate using the same offset as the slot layout. An
        // index past both leaves the texts unchanged.
        if (index<m_curSkills.Length)
        {
            var skillCfg = ConfigManager.GetConfigByID<SkillCfg>(m_curSkills[index]);
            skillNameTxt.text = TextManager.GetText(skillCfg.Name);
            skillDecTxt.text = TextManager.GetText(skillCfg.Desc);
            string effectStr =TextManager.GetText(skillCfg.EffectDesc);
            // Turns the two characters backslash and n in the localized text into a real line
            // break.
            effectStr = effectStr.Replace("\\n", "\n");
            skillEffectTxt.text = effectStr;
        }
        else if (index - m_curSkills.Length < m_fates.Length)
        {
            var fateCfg = ConfigManager.GetConfigByID<FateCfg>(m_fates[index - m_curSkills.Length]);
            skillNameTxt.text = TextManager.GetText(fateCfg.Name);
            skillDecTxt.text = TextManager.GetText(fateCfg.Desc);
            string effectStr =TextManager.GetText(fateCfg.EffectDesc);
            effectStr = effectStr.Replace("\\n", "\n");
            skillEffectTxt.text = effectStr;
        }

        for (int i = 0; i < skillItems.Length; i++)
        {
            // Highlights only the slot now shown.
            skillItems[i].selectImg.gameObject.SetActive(i == m_curIndex);
        }
    }
    private void HideSkill()
    {
        for (int i = 0; i < skillItems.Length; i++)
        {
            skillItems[i].selectImg.gameObject.SetActive(false);
        }
        // Fades out over 0.2s and deactivates when finished. If ShowSkill runs before then, it
        // kills the tween, so the deactivation never happens.
        if (skillCanvasGroup.gameObject.activeInHierarchy)
        {
            skillCanvasGroup.DOFade(0, 0.2f).onComplete = () =>
            {
                skillCanvasGroup.gameObject.SetActive(false);
            };
        }
        // Reset so the next click on any slot, including the one just hidden, shows it.
        m_curIndex = -1;
    }
}
