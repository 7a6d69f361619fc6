using UnityEngine;

/// <summary>
/// Base of every screen: UIManager opens it from "Prefab/UI/<class>", places it in the stack its
/// stackIndex names and calls OnOpen; Close hands it back to UIManager.
/// </summary>
public class UIBase : MonoBehaviour
{
    public UIType uiType = UIType.TypeNormal;
    public UIStackIndex stackIndex = UIStackIndex.StackNormal;
    public Transform frame;

    public Transform Frame { get { return frame; } }

    public virtual void OnOpen()
    {

    }

    public virtual void OnClose()
    {

    }

    public void Close()
    {
        UIManager.Instance.CloseUI(this);
    }
}
