using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using echo.common.structures;

/// <summary>
/// Holds a base sort order, a list of UInt32 entries and a parent transform.
/// </summary>
class UIStack
{
    public int m_baseOrder;
    public List<UInt32> m_UIList = new List<UInt32>();
    public Transform m_parentTrans;
}
