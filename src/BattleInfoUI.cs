/*
 * Manages overlays pinned over battle objects: life bars and short pop-up texts. BattleInfoUI
 * pools one prefab per InfoType while open. On each BattleShowInfo message it takes an instance
 * from the pool, sets it up and adds it to a live list. Each frame it calls OnUpdate on every live
 * entry and returns flagged entries to the pool. Entries only mark themselves removed through
 * BattleInfoBase.Remove; subclasses call it when their target is gone or their time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using echo.common.structures;

/// <summary>
/// Base for pooled overlays. Setup runs each time an instance is taken from the pool, so it must
/// reset all per-use state; Remove only flags the entry for BattleInfoUI to return it.
/// </summary>
public abstract class BattleInfoBase : MonoBehaviour {
    protected bool m_isRemoved;
    /// <summary>
    /// 依附Transform
    /// </summary>
    protected Transform m_bindTrans;
    /// <summary>
    /// The RectTransform whose local space UIUtils.TransPointWorldToUI maps world points into;
    /// subclasses set their localPosition from it.
    /// </summary>
    protected RectTransform m_parent;
    /// <summary>
    /// 是否已经移除
    /// </summary>
    public bool IsRemoved {
        get {
            return m_isRemoved;
        }
    }
    /// <summary>
    /// 初始操作
    /// </summary>
    /// <param name="bindTrans">绑定的变体</param>
    /// <param name="param">传递参数</param>
    public virtual void Setup(RectTransform parent, Transform bindTrans, object param) {
        // Clears the removed flag so a reused pooled instance is live again.
        m_isRemoved = false;
        m_parent = parent;
        m_bindTrans = bindTrans;
    }
    /// <summary>
    /// 刷新方法
    /// </summary>
    public virtual void OnUpdate() {

    }
    /// <summary>
    /// 移除方法
    /// </summary>
    public virtual void Remove() {
        m_isRemoved = true;
    }
}

/// <summary>
/// 生命栏
/// </summary>
public class LifeBarInfo : BattleInfoBase {
    /// <summary>
    /// 生命条
    /// 经过伤害角色立刻减少
    /// </summary>
    public Slider hpSlider;
    /// <summary>
    /// 跟随伤害条
    /// 经过一定延迟跟随
    /// </summary>
    public Slider followSlider;

    public Slider powerSlider;
    /// <summary>
    /// HP分割线组
    /// </summary>
    public Transform divisionsGroup;
    /// <summary>
    /// 星级组
    /// </summary>
    public Transform starGroup;
    /// <summary>
    /// 生命栏绑定的角色
    /// </summary>
    private Role Role;
    /// <summary>
    /// HP分割线
    /// </summary>
    private List<GameObject> m_divisionList = new List<GameObject>();
    /// <summary>
    /// HP比率
    /// </summary>
    private float m_hpValue;
    /// <summary>
    /// 延迟等待时间
    /// </summary>
    private float m_waitTime = 0.2f;
    /// <summary>
    /// 缓动速度
    /// </summary>
    private float cacheSpeed = 4f;

    /// <summary>
    /// 完成表现
    /// </summary>
    public override void Setup(RectTransform parent, Transform bindTrans, object param) {
        base.Setup(parent, bindTrans, param);
        // param must be the Role this bar follows. The bar sits 80 UI units above the role model's
        // projected position.
        Role = (Role)param;
        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, Role.Model.transform.position) + new Vector2(0, 80);
        m_hpValue = 1;
        hpSlider.value = 1;
        followSlider.value = 1;
        powerSlider.value = 0;
        //血条分割
        int count = (int)Role.PropertyGroup.Propertys[PropertyType.Health] / 250 + 1;
        for (int i = 0; i < count; i++) {
            if (i < m_divisionList.Count) {
                m_divisionList[i].gameObject.SetActive(true);
            }
            else {
                GameObject go = Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/HpBar_Division") as GameObject, divisionsGroup);
                // Only the first division created is made transparent; because the list is kept,
                // index 0 keeps that color on later setups.
                if (i == 0) { //第一个为透明
                    go.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                }
                m_divisionList.Add(go);
            }
        }
        for (int i = count; i < m_divisionList.Count; i++) {
            m_divisionList[i].gameObject.SetActive(false);
        }
        //星级显示
        ShowStars();

        // These subscriptions are undone in Remove. Role.OnDestory also triggers Remove, so the
        // bar unhooks itself when the role goes away.
        Role.PropertyGroup.ReceiveMessage(PropertyType.Health, ChangeHp);
        Role.PropertyGroup.ReceiveMessage(PropertyType.Power, ChangePower);
        Role.OnDestory += Remove;
    }
    /// <summary>
    /// 更新
    /// </summary>
    public override void OnUpdate() {
        if (IsRemoved) {
            return;
        }
        // If the role's model is gone, the bar removes itself and stops following.
        if (Role.Model == null) {
            Remove();
            return;
        }
        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, Role.Model.transform.position) + new Vector2(0, 80);
        // After a health change the follow bar holds for m_waitTime, then eases toward m_hpValue.
        // With cacheSpeed 4 at 60 frames per second, it closes about 4/60 ≈ 6.7% of the remaining
        // gap each frame.
        if (m_waitTime > 0) {
            m_waitTime -= Time.deltaTime;
            return;
        }
        followSlider.value = Mathf.Lerp(followSlider.value, m_hpValue, cacheSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 移除
    /// </summary>
    public override void Remove() {
        // Unsubscribes exactly what Setup subscribed, so a pooled bar set up later for another
        // role does not keep reacting to this one.
        base.Remove();
        Role.PropertyGroup.RemoveMessage(PropertyType.Health, ChangeHp);
        Role.PropertyGroup.RemoveMessage(PropertyType.Power, ChangePower);
        Role.OnDestory -= Remove;
    }

    /// <summary>
    /// 展示星级
    /// </summary>
    void ShowStars() {
        // Shows the first Config.Level children of starGroup and hides the rest, e.g. Level 2 with
        // 3 children shows two stars.
        int level = Role.Config.Level;
        for (int i = 0; i < starGroup.childCount; i++) {
            starGroup.GetChild(i).gameObject.SetActive(i < level);
        }
    }

    /// <summary>
    /// f is divided by the role's Health property value to get the ratio shown at once on hpSlider,
    /// while followSlider lags behind in OnUpdate. The delay restarts only after it has run out, so
    /// hits arriving during the 0.2s hold do not extend it.
    /// </summary>
    void ChangeHp(float f) {
        m_hpValue = f / Role.PropertyGroup.Propertys[PropertyType.Health];
        hpSlider.value = m_hpValue;

        if (m_waitTime <= 0) {
            m_waitTime = 0.2f;
        }
    }
    void ChangePower(float f) {
        // Power fill is f over the Power property value; unlike health, it has no trailing bar.
        powerSlider.value = f / Role.PropertyGroup.Propertys[PropertyType.Power];
    }
}

/// <summary>
/// 弹出信息
/// </summary>
public class PopInfo : BattleInfoBase {
    /// <summary>
    /// 信息text
    /// </summary>
    public Text infoTxt;
    /// <summary>
    /// Seconds left before the text removes itself; Setup resets it to 2 on each reuse.
    /// </summary>
    private float m_lifeTime = 2f;

    /// <summary>
    /// 完成表现
    /// </summary>
    public override void Setup(RectTransform parent, Transform bindTrans, object param) {
        base.Setup(parent, bindTrans, param);
        m_lifeTime = 2f;
        // param must be the string to show. The text sits 50 UI units above the bound transform
        // and follows it each frame.
        string info = (string)param;
        infoTxt.text = info;
        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, m_bindTrans.transform.position) + new Vector2(0, 50);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void OnUpdate() {
        m_lifeTime -= Time.deltaTime;
        // Removes itself after 2 seconds, or once the bound transform has been destroyed.
        if (m_lifeTime <= 0 || m_bindTrans == null) {
            Remove();
            return;
        }
        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, m_bindTrans.transform.position) + new Vector2(0, 50);
    }
}

public class BattleInfoUI : UIBase {
    #region 成员变量
    /// <summary>
    /// Live overlays in no fixed order, because Update swap-removes from this list.
    /// </summary>
    private List<BattleInfoBase> m_infoList = new List<BattleInfoBase>();

    /// <summary>
    /// 信息绑定父控件
    /// </summary>
    public RectTransform infoParent;

    #endregion
    #region Mono方法
    /// <summary>
    /// 打开界面执行的方法
    /// </summary>
    public override void OnOpen() {
        base.OnOpen();
        RegisterPools();
        // Pools are registered before the observer is added, so the first BattleShowInfo can
        // already dequeue from them.
        echo.common.structures.Singleton<MsgManager>.Instance.AddObserver("BattleShowInfo", ObserverShowInfo);
    }

    /// <summary>
    /// 关闭界面时执行的方法
    /// </summary>
    public override void OnClose() {
        base.OnClose();
        UnregisterPools();
        echo.common.structures.Singleton<MsgManager>.Instance.RemoveObserver("BattleShowInfo", ObserverShowInfo);
    }

    void Update() {
        // Removal copies the last entry into slot i and drops the tail, which changes order; i--
        // makes the loop examine the swapped-in entry. For example, with [A,B,C] and A removed,
        // the list becomes [C,B] and C is still updated this frame.
        for (int i = 0; i < m_infoList.Count; i++) {
            BattleInfoBase info = m_infoList[i];
            if (info.IsRemoved) {
                PoolManager.Enqueue(info.gameObject.GetComponent<Poolable>());
                m_infoList[i] = m_infoList[m_infoList.Count - 1];
                m_infoList.RemoveAt(m_infoList.Count - 1);
                i--; //注意数量减1
            }
            else {
                info.OnUpdate();
            }
        }
    }
    #endregion

    #region Msg方法
    private void ObserverShowInfo(object[] data) {
        // data holds the InfoType, the Transform to follow and the setup param, in that order. The
        // param must suit the prefab's component: a Role for LifeBarInfo, a string for PopInfo.
        InfoType infoType = (InfoType)data[0];
        Transform bindTrans = (Transform)data[1];
        object param = data[2];

        string infoResName = GetInfoResName(infoType);
        // Types without a resource path are ignored.
        if (infoResName != null) {
            BattleInfoBase info = PoolManager.Dequeue(infoResName).gameObject.GetComponent<BattleInfoBase>();
            info.gameObject.SetActive(true);
            // The instance is parented to this UI's frame, but Setup receives infoParent as the
            // space for converting world positions.
            info.transform.SetParent(frame);
            info.transform.localScale = Vector3.one;
            info.Setup(infoParent, bindTrans, param);
            m_infoList.Add(info);
        }
    }
    #endregion

    #region UI方法
    /// <summary>
    /// 注册资源
    /// </summary>
    private void RegisterPools() {
        // Relies on the InfoType values from PlayerLifeBar up to MaxCount being contiguous and each
        // having a path in GetInfoResName.
        for (InfoType type = InfoType.PlayerLifeBar; type < InfoType.MaxCount; type++) {
            string name = GetInfoResName(type);
            PoolManager.AddEntry(name, ResourceManager.LoadPrefabSync(name) as GameObject, 5, 100);
        }
    }

    /// <summary>
    /// 卸载资源
    /// </summary>
    private void UnregisterPools() {
        // Clears the same entries RegisterPools added, walking the same type range.
        for (InfoType type = InfoType.PlayerLifeBar; type < InfoType.MaxCount; type++) {
            PoolManager.ClearEntry(GetInfoResName(type));
        }
    }

    /// <summary>
    /// 获取资源路径
    /// </summary>
    /// <param name="infoType"></param>
    /// <returns></returns>
    private string GetInfoResName(InfoType infoType) {
        switch (infoType) {
            case InfoType.PlayerLifeBar:
                return "Prefab/UI/PlayerRoleBar";
            case InfoType.EnemyLifeBar:
                return "Prefab/UI/EnemyRoleBar";
            case InfoType.Damage:
                return "Prefab/UI/Info_Damage";
            case InfoType.Critical:
                return "Prefab/UI/Info_Damage_Critical";
            case InfoType.Heal:
                return "Prefab/UI/Info_Heal";
            case InfoType.Miss:
                return "Prefab/UI/Info_Miss";
        }
        // Any other InfoType yields null, which ObserverShowInfo treats as nothing to show.
        return null;
    }
    #endregion
}
