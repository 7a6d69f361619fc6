/*
 * Shows one trader slot. Setup fills it from a BattleItemCfg, sets the price to the config price
 * times priceFix, and wires the buy button to TraderSystem.Buy with the slot index. Clear turns
 * the slot into a sold-out entry. Each coin message recolors the price.
 */
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;

public class TraderItem: MonoBehaviour
{
    public Image iconImg;
    public Image coinImg;
    public Text nameTxt;
    public Text decTxt;
    public Text soldOutTxt;

    public Text priceTxt;
    public Button buyBtn;

    int m_price;
    BattleItemCfg m_itemCfg;
    
    void Start()
    {
        // The observer lives from Start to OnDestroy, independent of visibility.
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin", ObserverRefreshCoin);
    }
    
    void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin", ObserverRefreshCoin);
    }

    public void Setup(int index, string itemID, float priceFix)
    {
        // Shows the slot as available: the sold-out text is hidden and the icon is at full alpha.
        soldOutTxt.gameObject.SetActive(false);
        Color color = iconImg.color;
        color.a = 1;
        iconImg.color = color;
        m_itemCfg = ConfigManager.GetConfigByID<BattleItemCfg>(itemID);
        iconImg.sprite = AtlasManager.GetSprite(m_itemCfg.Icon);
        nameTxt.text = TextManager.GetText(m_itemCfg.Name);
        decTxt.text = TextManager.GetText(m_itemCfg.Desc);
        // Rounded to an int. Price 10 with priceFix 1.25 gives 12.5, which Mathf.RoundToInt rounds
        // to the even value 12.
        m_price = Mathf.RoundToInt(m_itemCfg.Price * priceFix);
        priceTxt.text = m_price.ToString();
        ObserverRefreshCoin(null);

        // Clearing first stops a reused slot from buying more than once per click.
        buyBtn.onClick.RemoveAllListeners();
        buyBtn.onClick.AddListener(() => { BattleMono.GetSystem<TraderSystem>().Buy(index); });
    }
    
    public void Clear()
    {
        coinImg.gameObject.SetActive(false);
        nameTxt.gameObject.SetActive(false);
        decTxt.gameObject.SetActive(false);
        priceTxt.gameObject.SetActive(false);
        buyBtn.gameObject.SetActive(false);
        soldOutTxt.gameObject.SetActive(true);
        Color color = iconImg.color;
        color.a = 0.5f;
        iconImg.color = color;
    }

    public void ObserverRefreshCoin(object[] data)
    {
        // Before the first Setup there is no price, so the color is left alone.
        if (m_itemCfg != null)
        {
            if (BattleMono.GetSystem<BaseBattleLogic>().CheckCoin(m_price))
            {
                priceTxt.color = Color.white;
            }
            else
            {
                priceTxt.color = Color.red;
            }
        }
    }

}
