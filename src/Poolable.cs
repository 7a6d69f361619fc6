/*
 * Component with two plain fields, a pool key and an isPooled flag, and no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 挂载在每一个Pool上的物体，用于在回收池子的时候区分那个池子回收还有记录是否已经被回收
/// </summary>
public class Poolable : MonoBehaviour
{
    public string key;
    public bool isPooled;
}
