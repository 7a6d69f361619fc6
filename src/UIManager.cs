/*
 * Tracks open screens in two places: a flat map from id to screen, and the id list of each
 * screen's stack. InitializeManager must run first, because it builds the root, the camera and one
 * parent transform per UIStackIndex value, and every later m_stacks lookup depends on them. OpenUI
 * checks GetUI first; otherwise ResourceManager loads the prefab, Push files it under a new id,
 * and OnOpen runs. Closing undoes each step: it unlists the screen, calls OnClose, and destroys
 * the background and the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using echo.common.structures;

/// <summary>
/// Opens screens from "Prefab/UI/<class>" into the stack each one names, gives modal screens
/// their background, and closes them again; one screen of a class is open at a time.
/// </summary>
public class UIManager : Manager<UIManager>
{
    public const string UI_PATH = "Prefab/UI/";
    public const string TIP_PATH = UI_PATH + "TipMessageUI";
    public const string MODEL_BG_PATH = UI_PATH + "UIModelBG";

    public Camera UICamera { get; private set; }

    private Dictionary<UIStackIndex, UIStack> m_stacks = new Dictionary<UIStackIndex, UIStack>();
    private Dictionary<UInt32, UIBase> m_openUIs = new Dictionary<UInt32, UIBase>();
    private Dictionary<UIBase, UIModelBG> m_modelBGs = new Dictionary<UIBase, UIModelBG>();
    private UInt32 m_lastId;

    public void InitializeManager(GameBase gameBase)
    {
        Transform root = new GameObject("UIRoot").transform;
        root.SetParent(gameBase.transform);
        UICamera = new GameObject("UICamera").AddComponent<Camera>();
        UICamera.transform.SetParent(root);
        UICamera.transform.localPosition = new Vector3(0, 0, -100);
        foreach (UIStackIndex index in Enum.GetValues(typeof(UIStackIndex)))
        {
            UIStack stack = new UIStack();
            // Each stack's base order is its enum value times 100, so a value of 2 gives 200.
            stack.m_baseOrder = (int)index * 100;
            stack.m_parentTrans = new GameObject(index.ToString()).transform;
            stack.m_parentTrans.SetParent(root);
            m_stacks.Add(index, stack);
        }
    }

    /// <summary>
    /// Returns the open screen of this class, or loads, places and opens a new one.
    /// </summary>
    public static T OpenUI<T>() where T : UIBase
    {
        T ui = GetUI<T>();
        if (ui == null)
        {
            ui = ResourceManager.AllocObjectSync(UI_PATH + typeof(T).Name).GetComponent<T>();
            // Push runs before OnOpen, so by the time OnOpen runs the screen is already parented
            // and GetUI can find it.
            Instance.Push(ui);
            ui.OnOpen();
        }
        return ui;
    }

    public static void CloseUI<T>() where T : UIBase
    {
        T ui = GetUI<T>();
        if (ui != null)
        {
            Instance.CloseUI(ui);
        }
    }

    public static T GetUI<T>() where T : UIBase
    {
        foreach (UIBase ui in Instance.m_openUIs.Values)
        {
            // Unity's null test is true for a destroyed object still left in the map, so such an
            // entry is skipped rather than returned.
            if (ui is T && ui != null)
            {
                return (T)ui;
            }
        }
        return null;
    }

    public static bool CheckUI<T>() where T : UIBase
    {
        return GetUI<T>() != null;
    }

    /// <summary>
    /// Shows a tip on top of every screen; the tip removes itself.
    /// </summary>
    public static void ShowTip(string text)
    {
        TipMessageUI tip = ResourceManager.AllocObjectSync(TIP_PATH).GetComponent<TipMessageUI>();
        // Passing false keeps the prefab's local layout under the new parent rather than its world
        // placement.
        tip.transform.SetParent(Instance.m_stacks[UIStackIndex.StackTop].m_parentTrans, false);
        tip.msgTxt.text = text;
    }

    public void CloseUI(UIBase ui)
    {
        foreach (KeyValuePair<UInt32, UIBase> pair in m_openUIs)
        {
            if (pair.Value == ui)
            {
                // Changing the dictionary breaks its enumeration, so the loop must return right
                // after this match.
                m_openUIs.Remove(pair.Key);
                // ui.stackIndex must still name the stack the screen was pushed to, or its id
                // stays behind in that stack's list.
                m_stacks[ui.stackIndex].m_UIList.Remove(pair.Key);
                ui.OnClose();
                UIModelBG bg;
                if (m_modelBGs.TryGetValue(ui, out bg))
                {
                    m_modelBGs.Remove(ui);
                    UnityEngine.Object.Destroy(bg.gameObject);
                }
                UnityEngine.Object.Destroy(ui.gameObject);
                return;
            }
        }
    }

    private void Push(UIBase ui)
    {
        UIStack stack = m_stacks[ui.stackIndex];
        // Modal windows get a background behind them; only TypeModel closes on a click on it.
        if (ui.uiType == UIType.TypeModel || ui.uiType == UIType.TypeModelStay)
        {
            UIModelBG bg = ResourceManager.AllocObjectSync(MODEL_BG_PATH).GetComponent<UIModelBG>();
            bg.transform.SetParent(stack.m_parentTrans, false);
            bg.InitBG(ui, ui.uiType == UIType.TypeModel);
            m_modelBGs.Add(ui, bg);
        }
        ui.transform.SetParent(stack.m_parentTrans, false);
        // Ids only grow, so the first screen gets 1 and the next gets 2, whatever was closed in
        // between.
        m_lastId++;
        stack.m_UIList.Add(m_lastId);
        m_openUIs.Add(m_lastId, ui);
    }
}
