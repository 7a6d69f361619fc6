/*
 * One skill or fate slot in the role detail panel: Setup shows an icon and enables clicking, while
 * Clear hides the info and disables the button so an empty slot ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleDetailSkillItem : MonoBehaviour
{
    public Button button;
    public GameObject infoGroup;
    public Image iconImg;
    public Image selectImg;
    public void Setup(SkillCfg cfg)
    {
        button.enabled = true;
        infoGroup.SetActive(true);
        iconImg.sprite = AtlasManager.GetSprite(cfg.Icon);
    }
    public void Setup(FateCfg cfg)
    {
        button.enabled = true;
        infoGroup.SetActive(true);
        iconImg.sprite = AtlasManager.GetSprite(cfg.Icon);
    }
    public void Clear()
    {
        button.enabled = false;
        infoGroup.SetActive(false);
    }
}
