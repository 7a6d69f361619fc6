using UnityEngine;

/// <summary>
/// UI类型
/// </summary>
public enum UIType
{
    /// <summary>
    /// TypeNormal is 0, so a window defaults to the stackable normal type unless set.
    /// </summary>
    TypeNormal,         //普通窗口，可以在Stack里做叠加
    TypeFullScreen,     //全屏窗口，会把以下的窗口全部干掉
    TypeModel,          //需要模态背景
    TypeModelStay,      //需要模态背景，且不受窗口关闭影响
}

/// <summary>
/// UI的定位
/// </summary>
public enum UIStackIndex
{
    StackBottom,
    StackNormal,
    StackTop,
}
