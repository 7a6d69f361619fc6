using System;

using UnityEngine;

/// <summary>
/// 保存一个MapEdge数据
/// </summary>
public class ExploreMapEdge
{
    public int index; 
    public int from;
    public int to;

    /// <summary>
    /// 为GameDataManager特地准备的构造函数
    /// </summary>
    public ExploreMapEdge()
    { 
    }

    /// <summary>
    /// 保存接口
    /// </summary>
    /// <param name="edge"></param>
    public ExploreMapEdge(MapEdge edge)
    {
        // Copies the three MapEdge values as they are. The parameterless constructor leaves all
        // three at 0.
        index = edge.Index;
        from = edge.From;
        to = edge.To;
    }
}
