/*
 * Shows one fate's icon and localized name inside a shop entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopFateItem : MonoBehaviour
{
    public Image icon;
    public Text nameTxt;

    public void Setup(FateCfg cfg)
    {
        icon.sprite = AtlasManager.GetSprite(cfg.Icon);
        nameTxt.text = TextManager.GetText(cfg.Name);
    }
}
