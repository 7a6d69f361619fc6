/*
 * Card showing one Role's icon, rarity-coloured frame and star level; its info button broadcasts
 * ShowRoleDetail with that role.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class RoleCardItem : MonoBehaviour
{
    public Image iconImg;
    public Image frameImg;
    public Button infoBtn;
    public Transform starGroup;
    private Role m_role;
    public void Setup(Role role)
    {
        m_role = role;
        iconImg.sprite = AtlasManager.GetSprite(role.Config.Icon);
        // RareColors is indexed by Rare - 1, so Rare 1 uses the first colour.
        frameImg.color = BattleMono.Instance.RareColors[role.Config.Rare - 1];
        int lv = role.Config.Level;
        for (int i = 0; i < starGroup.childCount; i++)
        {
            starGroup.GetChild(i).gameObject.SetActive(i < lv);
        }
        // Old listeners are removed so that a reused card sends only one message per click.
        infoBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.AddListener(() =>
        {
            Singleton<MsgManager>.Instance.SendMessage("ShowRoleDetail",m_role);
        });
    }
}
