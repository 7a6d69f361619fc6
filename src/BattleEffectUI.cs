/*
 * Draws battle pointer and card-move effects on this UI's frame. When opened it subscribes to
 * messages that show or hide a UIArrow, and to the attack and wait state messages that cancel a
 * drag; OnClose removes the same four handlers. The arrow is created on first show and then
 * reused: the show message sets its start, and Update keeps its end on the mouse while it is
 * active. PositonRoleCard and MoveRoleCardToGrid place or tween card transforms, converting world
 * positions into the frame's space when needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using echo.common.structures;
using DG.Tweening;

public class BattleEffectUI : UIBase {
    #region 成员变量

    Dictionary<string, Coroutine> m_coroutineDict = new Dictionary<string, Coroutine>();
    private const string ARROW_PATH = "Prefab/UI/UIArrow";

    /// <summary>
    /// Created lazily by ObserverShowArrow and afterwards only hidden or shown; null means no arrow
    /// has been shown yet.
    /// </summary>
    private UIArrow m_arrow;

    #endregion

    #region Mono方法
    /// <summary>
    /// 打开界面执行的方法
    /// </summary>
    public override void OnOpen() {
        base.OnOpen();
        echo.common.structures.Singleton<MsgManager>.Instance.AddObserver("BattleShowArrow", ObserverShowArrow);
        echo.common.structures.Singleton<MsgManager>.Instance.AddObserver("BattleHideArrow", ObserverHideArrow);

        echo.common.structures.Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterAttack", ObserverStopDrag);
        echo.common.structures.Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterWait", ObserverStopDrag);
    }

    /// <summary>
    /// 关闭界面时执行的方法
    /// </summary>
    public override void OnClose() {
        base.OnClose();
        echo.common.structures.Singleton<MsgManager>.Instance.RemoveObserver("BattleShowArrow", ObserverShowArrow);
        echo.common.structures.Singleton<MsgManager>.Instance.RemoveObserver("BattleHideArrow", ObserverHideArrow);

        echo.common.structures.Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterAttack", ObserverStopDrag);
        echo.common.structures.Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterWait", ObserverStopDrag);
    }

    /// <summary>
    /// 更新方法
    /// </summary>
    void Update() {
        // Runs only while the arrow exists and is active. It converts the screen mouse position
        // into the frame's local space through the UI camera, so the arrow's end follows the
        // pointer.
        if (m_arrow != null && m_arrow.isActiveAndEnabled) {
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(frame as RectTransform, Input.mousePosition, echo.common.structures.Singleton<UIManager>.Instance.UICamera, out pos);
            m_arrow.End = pos;
        }
    }
    #endregion

    #region UI方法
    /// <summary>
    /// When isUIPostion is true, pos is already a UI-space position and is applied directly.
    /// Otherwise it is treated as a world point, mapped to the frame's local UI coordinates, then
    /// turned back into a world position with frame.TransformPoint so the card lands over that
    /// point.
    /// </summary>
    public void PositonRoleCard(Transform roleCardTrans, Vector3 pos, bool isUIPostion) {
        if (isUIPostion) {
            roleCardTrans.position = pos;
        }
        else {
            Vector3 position = UIUtils.TransPointWorldToUI(frame as RectTransform, pos);
            position = frame.TransformPoint(position);
            roleCardTrans.position = position;
        }
    }

    public void MoveRoleCardToGrid(Transform roleCardTrans, BaseGrid grid, Action callBack) {
        // Stops any tween still targeting the card, including an earlier sequence from this
        // method, because SetTarget below ties the sequence to the card.
        roleCardTrans.DOKill();

        Vector3 pos;
        // A KeepGrid handler's position is used as-is. For other grids the handler's world
        // position is projected into the frame, as in PositonRoleCard.
        if (grid is KeepGrid) //暂留格子
        {
            pos = grid.handler.transform.position;
        }
        else {
            pos = UIUtils.TransPointWorldToUI(frame as RectTransform, grid.handler.transform.position);
            pos = frame.TransformPoint(pos);
        }

        //卡片移动
        roleCardTrans.SetParent(frame);
        CanvasGroup group = roleCardTrans.GetComponent<CanvasGroup>();
        Sequence seq = DOTween.Sequence();
        seq.SetTarget(roleCardTrans);
        // KeepGrid: rise to 1 unit above the target in 0.2s, then drop onto it in 0.1s. Other
        // grids: lift 1 unit from the card's current spot in 0.1s, fly to the target in 0.2s, and
        // fade out from 0.2s to 0.3s, so the card is invisible when it arrives. Both paths last
        // 0.3s.
        if (grid is KeepGrid) {
            seq.Append(roleCardTrans.DOMove(pos + new Vector3(0f, 1f, 0f), 0.2f));
            seq.Append(roleCardTrans.DOMove(pos, 0.1f));
        }
        else {
            seq.Append(roleCardTrans.DOMove(roleCardTrans.transform.position + new Vector3(0f, 1f, 0f), 0.1f));
            seq.Append(roleCardTrans.DOMove(pos, 0.2f));
            seq.Insert(0.2f, group.DOFade(0f, 0.1f));
        }
        //动画回调
        seq.AppendCallback(() => {
            if (callBack != null) {
                callBack();
            }

            if (grid is KeepGrid) {
                echo.common.structures.Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CardArrived", 0.2f);
            }
        });
    }
    #endregion

    #region Msg方法
    private void ObserverShowArrow(object[] msg) {
        if (m_arrow == null) {
            m_arrow = ResourceManager.AllocObjectSync(ARROW_PATH).GetComponent<UIArrow>();
            m_arrow.transform.SetParent(frame);
            m_arrow.transform.localScale = Vector3.one;
        }
        m_arrow.gameObject.SetActive(true);

        //type == 0，鼠标拖拽
        if ((bool)msg[0]) {
            // msg[1] is taken as the world position of something already on the UI and mapped
            // straight into the frame's local space.
            m_arrow.Start = frame.InverseTransformPoint((Vector3)msg[1]);
        }
            //type == 1，世界坐标指向
        else {
            // msg[1] is a scene position; it is raised by 0.8 units before being projected, so the
            // arrow starts a little above it.
            m_arrow.Start = UIUtils.TransPointWorldToUI(frame as RectTransform, (Vector3)msg[1] + Vector3.up * 0.8f);
        }
    }

    private void ObserverHideArrow(object[] msg) {
        if (m_arrow != null) {
            m_arrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until an arrow has been created. After that, entering the attack or wait state
    /// hides it and sends both grid messages, even if the arrow was already hidden.
    /// </summary>
    private void ObserverStopDrag(object[] msg) {
        if (m_arrow != null) {
            m_arrow.gameObject.SetActive(false);
            echo.common.structures.Singleton<MsgManager>.Instance.SendMessage("BattleHideGrid");
            echo.common.structures.Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        }
    }
    #endregion
}
