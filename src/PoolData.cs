using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The Queue hands idle objects back in first-in, first-out order.
/// </summary>
public class PoolData
{
    /// <summary>
    /// 储存Pool的物体
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// 最大数量
    /// </summary>
    public int maxCount;
    /// <summary>
    /// 空闲队列
    /// </summary>
    public Queue<Poolable> pool;
}
