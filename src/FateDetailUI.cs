/*
 * Lists the player's fate groups with their tier progress. On each RefreshBattleFate message it
 * sorts the groups by count, highest first, and works out the highest tier each count reaches. It
 * fills one pooled row per group and hides rows left over from a longer earlier list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;


public class FateDetailItem : MonoBehaviour {
    public Image icon;
    public Text countTxt;
    public Text nameTxt;
    public List<GameObject> levelList;
    public List<GameObject> levelListFull;

    /// <summary>
    /// level is the reached tier index, or -1 when none is reached. levelList shows one pip per
    /// tier, and levelListFull fills level + 1 of them. The counter shows the next threshold, or
    /// the current one once the last tier is reached. With thresholds 2, 4, 6: a count of 1 shows
    /// 1/2, a count of 5 (level 1) shows 5/6, and a count of 7 (level 2) shows 7/6.
    /// </summary>
    public void Setup(FateCfg cfg, int curCount, int level) {
        icon.sprite = AtlasManager.GetSprite(cfg.Icon);
        nameTxt.text = TextManager.GetText(cfg.Name);

        foreach (GameObject go in levelList) {
            go.SetActive(false);
        }
        foreach (GameObject go in levelListFull) {
            go.SetActive(false);
        }
        for (int i = 0; i < cfg.EffectData.Length; i++) {
            levelList[i].SetActive(true);
        }
        for (int i = 0; i < level + 1; i++) {
            levelListFull[i].SetActive(true);
        }

        if (level + 1 >= cfg.EffectData.Length) {
            countTxt.text = curCount + "/" + cfg.EffectData[level].count;
        }
        else {
            countTxt.text = curCount + "/" + cfg.EffectData[level + 1].count;
        }
    }
}

public class FateDetailUI : UIBase {
    public FateDetailItem fateItemTmpl;

    private List<FateDetailItem> m_itemList = new List<FateDetailItem>();
    private List<FateDetailItem> m_usingItems = new List<FateDetailItem>();
    private Dictionary<string, FateDetailItem> m_fateIDToItems = new Dictionary<string, FateDetailItem>();

    public override void OnOpen() {
        // The template is hidden so only its clones are seen.
        fateItemTmpl.gameObject.SetActive(false);
        base.OnOpen();
        Singleton<MsgManager>.Instance.AddObserver("RefreshBattleFate", ObserverRefreshFate);
    }

    public override void OnClose() {
        base.OnClose();
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshBattleFate", ObserverRefreshFate);
    }

    private void ObserverRefreshFate(object[] data) {
        RefreshFate();
    }

    private void RefreshFate() {
        m_usingItems.Clear();
        List<FateSystem.FateRoleGroup> fateList = BattleMono.GetSystem<FateSystem>().PlayerFateList;

        fateList.Sort((v1, v2) => {
            return v2.count - v1.count;
        });

        for (int i = 0; i < fateList.Count; i++) {
            FateSystem.FateRoleGroup v = fateList[i];
            FateCfg cfg = ConfigManager.GetConfigByID<FateCfg>(v.fate);
            int level = -1;
            // Scans tiers from the top and stops at the first threshold the count meets, e.g.
            // count 5 with thresholds 2, 4, 6 gives level 1.
            for (int j = cfg.EffectData.Length - 1; j >= 0; j--) {
                FateEffectData d = cfg.EffectData[j];
                if (v.count >= d.count) {
                    level = j;
                    break;
                }
            }

            FateDetailItem item;
            // Rows are reused by position; new ones are cloned from the template under the frame.
            if (m_usingItems.Count < m_itemList.Count) {
                item = m_itemList[m_usingItems.Count];
            }
            else {
                item = Instantiate(fateItemTmpl);
                item.transform.SetParent(Frame);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                m_itemList.Add(item);
            }
            item.gameObject.SetActive(true);
            item.Setup(cfg, v.count, level);
            m_usingItems.Add(item);
        }

        HideUnusedItems();
    }

    private void HideUnusedItems() {
        for (int i = m_usingItems.Count; i < m_itemList.Count; i++) {
            m_itemList[i].gameObject.SetActive(false);
        }
    }
}
