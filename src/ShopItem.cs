/*
 * One shop slot bound to BattleData.Shops[index]. An empty id hides the slot; otherwise a Role is
 * built from the config to fill the name, icon, price and fate icons. The price shown equals the
 * role's Rare value and turns red when gold falls below it. The owned count comes from the
 * dictionary passed to Setup and rises by one on each RefreshShopPurchaseItem message for the same
 * class; it drives the owned label and the upgrade button. Buy and upgrade pass the slot index to
 * BaseBattleLogic.
 */
using System.Collections.Generic;
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Text nameTxt;
    public Image headImg;
    public Image coinImg;
    public Text coinTxt;
    public Button buyBtn;
    public Button upgradeBtn;
    public Button nodeBtn;
    public Transform skillGroup;
    public Transform ownedGroup;
    public Text numOwnedTxt;
    public ShopFateItem tmplFateItem;
    
    /// <summary>
    /// Pool of fate icons cloned from tmplFateItem; entries are reused across Setup calls, and
    /// surplus ones are hidden.
    /// </summary>
    private List<ShopFateItem> m_fateList = new List<ShopFateItem>();

    public List<Color> nameColors;

    private RoleCfg m_curRole;
    private int m_numOwned;

    private int m_curIndex;

    /// <summary>
    /// Subscribed for the object's whole lifetime rather than per open, and unsubscribed in
    /// OnDestroy.
    /// </summary>
    private void Start()
    {
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin",ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.AddObserver("RefreshShopPurchaseItem",ObserverShopPurchaseItem);
    }

    private void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin",ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshShopPurchaseItem",ObserverShopPurchaseItem);
    }

    public void Setup(int index,Dictionary<string,int> countDict)
    {
        Setup(index);
        // Counts are keyed by role class; a missing class or an empty slot gives 0.
        if (m_curRole!=null &&countDict.ContainsKey( m_curRole.Class))
        {
            SetOwnedCount(countDict[m_curRole.Class]);
        }
        else
        {
            SetOwnedCount(0);
        }
    }
    public void Setup(int index)
    {
        m_curIndex = index;
        string id = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Shops[index];
        // The template itself stays hidden; only its clones are shown.
        tmplFateItem.gameObject.SetActive(false);

        if (string.IsNullOrEmpty(id))
        {
            nameTxt.gameObject.SetActive(false);
            nodeBtn.gameObject.SetActive(false);
            coinImg.gameObject.SetActive(false);
            coinTxt.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            ownedGroup.gameObject.SetActive(false);

            nodeBtn.interactable = false;
            nodeBtn.onClick.RemoveAllListeners();

            for (int i = 0; i < m_fateList.Count; i++)
            {
                m_fateList[i].gameObject.SetActive(false);
            }

            // Cleared so the coin, purchase and detail handlers skip an empty slot.
            m_curRole = null;
            return;
        }

        var role = new Role();
        role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(id));
        var roleCfg = role.Config;
        m_curRole = roleCfg;
        coinImg.gameObject.SetActive(true);
        coinTxt.gameObject.SetActive(true);
        int rare = roleCfg.Rare;
        nameTxt.gameObject.SetActive(true);
        // nameColors is indexed by Rare - 1, so Rare 1 uses the first colour.
        nameTxt.color = nameColors[rare - 1];
        nameTxt.text = TextManager.GetText(roleCfg.Name);
        nodeBtn.gameObject.SetActive(true);
        headImg.sprite = AtlasManager.GetSprite(roleCfg.Icon);
        // The price label shows Rare, so a Rare 3 role displays 3.
        coinTxt.text = rare.ToString();
        buyBtn.gameObject.SetActive(true);
        nodeBtn.interactable = true;

        int fateIndex = 0;
        foreach (var fateId in roleCfg.Fates)
        {
            var fateCfg = ConfigManager.GetConfigByID<FateCfg>(fateId);
            ShopFateItem fateItem;
            // Reuses a pooled entry when one exists; otherwise clones the template under
            // skillGroup, keeping its local layout, and adds it to the pool.
            if (fateIndex < m_fateList.Count)
            {
                fateItem = m_fateList[fateIndex];
            }
            else
            {
                fateItem = Instantiate(tmplFateItem);
                fateItem.transform.SetParent(skillGroup,false);
                m_fateList.Add(fateItem);
            }
            fateItem.gameObject.SetActive(true);
            fateItem.Setup(fateCfg);
            
            fateIndex++;
        }

        // Hides entries left over from a role with more fates.
        for (int i = fateIndex; i < m_fateList.Count; i++)
        {
            m_fateList[i].gameObject.SetActive(false);
        }
        
        // Colours the price immediately instead of waiting for the next gold message.
        ObserverRefreshCoin(null);
    }

    public void ObserverRefreshCoin(object[] data)
    {
        if (m_curRole!=null)
        {
            int rare = m_curRole.Rare;
            // Gold equal to the price counts as enough: 3 gold with Rare 3 stays white.
            if (BattleMono.GetSystem<BaseBattleLogic>().BattleData.Gold >= rare)
            {
                coinTxt.color = Color.white;
            }
            else
            {
                coinTxt.color = Color.red;
            }
        }
    }

    public void ObserverShopPurchaseItem(object[] data)
    {
        // data[0] must be a RoleCfg; any other payload is ignored.
        if (data[0] is RoleCfg roleCfg && m_curRole!=null)
        {
            if (roleCfg.Class == m_curRole.Class)
            { 
                SetOwnedCount(m_numOwned+1);
            }
        }
    }

    private void SetOwnedCount(int count)
    {
        m_numOwned = count;
        if (count <= 0)
        {
            ownedGroup.gameObject.SetActive(false);
        }
        else
        {
            ownedGroup.gameObject.SetActive(true);
            numOwnedTxt.text = TextManager.GetText("UI_Onwed") + count.ToString();
        }

        // The upgrade button shows when count + 1 is a multiple of 3: counts 2, 5 and 8 show it,
        // and 3 hides it.
        upgradeBtn.gameObject.SetActive((count+1)%3==0);
    }
    
    public void OnClickBuy()
    {
        // Passes the slot index and the head image position; the purchase itself is handled in
        // BaseBattleLogic.
        BattleMono.GetSystem<BaseBattleLogic>().BuyGrid(m_curIndex, headImg.transform.position);
    }

    public void OnClickDetail()
    {
        if (m_curRole!=null)
        {
            Singleton<MsgManager>.Instance.SendMessage("ShowRoleDetail",m_curRole);

        }
    }

    public void OnClickUpgrade()
    {
        BattleMono.GetSystem<BaseBattleLogic>().BurGridAndUpgrade(m_curIndex);
    }
    
}
