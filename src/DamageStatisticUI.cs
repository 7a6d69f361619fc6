/*
 * Shows a live ranking of damage from roles outside the Monster camp during an attack phase. Each
 * BattleOnDamage message adds to a per-UID total and gives a role a row the first time it appears.
 * All rows are then re-sorted highest first, with every bar scaled against the top total. Rows are
 * pooled: the item list only grows, and entering the attack state clears all mappings and hides
 * every row so they are reused in order. Entering the wait state fades the panel out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;
using DG.Tweening;


public class DamageStatisticItem : MonoBehaviour {
    public Text nameTxt;
    public Slider slider;
    public Text valueTxt;

    public List<GameObject> starList;

    /// <summary>
    /// Starts at -1 (no rank) so that the first SetIndex always reports a change.
    /// </summary>
    private int m_curIndex = -1;

    private float m_maxValue = 1f;
    private float m_curValue = 0f;

    public float CurValue {
        get {
            return m_curValue;
        }
    }

    /// <summary>
    /// Damage is truncated to a whole number before display and sorting, e.g. 12.7 becomes 12. All
    /// stars are hidden, then the first level of them are shown.
    /// </summary>
    public void SetData(string name, float curValue, int level = 1) {
        m_curValue = (int)curValue;
        nameTxt.text = name;
        slider.value = m_curValue / m_maxValue;
        valueTxt.text = m_curValue.ToString();

        foreach (GameObject go in starList) {
            go.SetActive(false);
        }
        for (int i = 0; i < level; i++) {
            starList[i].SetActive(true);
        }
    }

    public void SetMax(float maxValue) {
        // Also truncated. The bar shows the current value as a fraction of it, e.g. 300 of 500
        // gives 0.6.
        m_maxValue = (int)maxValue;
        slider.value = m_curValue / m_maxValue;
    }

    /// <summary>
    /// Returns true when the rank is unchanged and false when it moved, storing the new rank;
    /// ResortList animates a row only on false.
    /// </summary>
    public bool SetIndex(int index) {
        if (m_curIndex == index) {
            return true;
        }
        else {
            m_curIndex = index;
            return false;
        }
    }
}

public class DamageStatisticUI : UIBase {

    public DamageStatisticItem damageTmpl;

    /// <summary>
    /// Every row ever created, in creation order; after a reset, rows are reused by position.
    /// </summary>
    private List<DamageStatisticItem> m_itemList = new List<DamageStatisticItem>();
    /// <summary>
    /// Its Count equals the number of rows in use, which picks the next reusable row from
    /// m_itemList.
    /// </summary>
    private Dictionary<int, DamageStatisticItem> m_uidToItem = new Dictionary<int, DamageStatisticItem>();
    /// <summary>
    /// Rows in the current ranking order.
    /// </summary>
    private List<DamageStatisticItem> m_usingItems = new List<DamageStatisticItem>();

    private Dictionary<int, Role> m_uidToRole = new Dictionary<int, Role>();
    private Dictionary<int, float> m_damageDict = new Dictionary<int, float>();

    public override void OnOpen() {
        damageTmpl.gameObject.SetActive(false);
        Singleton<MsgManager>.Instance.AddObserver("BattleOnDamage", ObserverOnDamage);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterWait", ObserverEnterWait);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterAttack", ObserverEnterBattle);
    }

    public override void OnClose() {
        Singleton<MsgManager>.Instance.RemoveObserver("BattleOnDamage", ObserverOnDamage);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterWait", ObserverEnterWait);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterAttack", ObserverEnterBattle);
    }

    public void BtnClickOpen() {
        // Crossfades only when the animator is not already in Open, so repeated clicks do not
        // restart it.
        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open")) {
            GetComponent<Animator>().CrossFadeInFixedTime("Open", 0.05f);
            echo.common.structures.Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
        }
    }
    public void BtnClickFade() {
        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fade")) {
            GetComponent<Animator>().CrossFadeInFixedTime("Fade", 0.05f);
            echo.common.structures.Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
        }
    }

    private void ObserverOnDamage(object[] data) {
        Role role = data[0] as Role;
        // Roles in the Monster camp are ignored; data[1] must be a boxed float.
        if (role.Camp == eCamp.Monster) {
            return;
        }
        float damage = (float)data[1];

        if (!m_uidToRole.ContainsKey(role.UID)) {
            m_uidToRole.Add(role.UID, role);
        }

        if (!m_damageDict.ContainsKey(role.UID)) {
            m_damageDict.Add(role.UID, damage);
            DamageStatisticItem item;
            // A new row is cloned only when every existing row is already assigned; otherwise the
            // next unused one is taken.
            if (m_uidToItem.Count >= m_itemList.Count) {
                item = Instantiate(damageTmpl);
                m_itemList.Add(item);
            }
            else {
                item = m_itemList[m_uidToItem.Count];
            }
            item.gameObject.SetActive(true);
            item.transform.SetParent(Frame);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            (item.transform as RectTransform).anchoredPosition = new Vector2(0f, -38 * m_usingItems.Count);
            SetDamageText(item, role.UID);
            m_uidToItem.Add(role.UID, item);
            m_usingItems.Add(item);
        }
        else {
            m_damageDict[role.UID] += damage;
            SetDamageText(m_uidToItem[role.UID], role.UID);
        }

        ResortList();
    }

    private void ObserverEnterWait(object[] data) {
        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fade")) {
            GetComponent<Animator>().CrossFadeInFixedTime("Fade", 0.05f);
        }
    }

    /// <summary>
    /// Resets the ranking for a new attack phase. Setting rank -1 makes every reused row count as
    /// moved, so it animates to its first position.
    /// </summary>
    private void ObserverEnterBattle(object[] data) {
        m_uidToRole.Clear();
        m_damageDict.Clear();
        m_uidToItem.Clear();
        m_usingItems.Clear();
        for (int i = 0; i < m_itemList.Count; i++) {
            m_itemList[i].SetIndex(-1); //非法Index
            m_itemList[i].gameObject.SetActive(false);
        }
        if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open")) {
            GetComponent<Animator>().CrossFadeInFixedTime("Open", 0.05f);
        }
    }

    /// <summary>
    /// 设置伤害文本
    /// </summary>
    void SetDamageText(DamageStatisticItem item, int uid) {
        item.SetData(TextManager.GetText(m_uidToRole[uid].Config.Name), m_damageDict[uid], m_uidToRole[uid].Config.Level);
    }

    /// <summary>
    /// 按照伤害从高到低排序展示
    /// </summary>
    void ResortList() {
        // Example: totals 300, 500 and 100 sort to 500, 300, 100. maxValue becomes 500, the bars
        // read 1, 0.6 and 0.2, and the rows move to y = 0, -38 and -76.
        float maxValue = -1;
        m_usingItems.Sort((v1, v2) => {
            // Sorts highest first.
            return v2.CurValue.CompareTo(v1.CurValue);
        });

        for (int i = 0; i < m_usingItems.Count; i++) {
            if (m_usingItems[i].CurValue > maxValue) {
                maxValue = m_usingItems[i].CurValue;
            }
        }

        for (int i = 0; i < m_usingItems.Count; i++) {
            m_usingItems[i].SetMax(maxValue);
            // Only rows whose rank changed are re-tweened. DOKill stops a move still in flight, so
            // two tweens do not fight over the position.
            if (!m_usingItems[i].SetIndex(i)) {
                m_usingItems[i].transform.DOKill();
                (m_usingItems[i].transform as RectTransform).DOAnchorPosY(-38 * i, 0.2f);
            }
        }
    }
}
