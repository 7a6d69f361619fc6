using System.Collections.Generic;

public class ExploreMapData : ISaveData
{
    /// <summary>
    /// 地图唯一id（当地图被保留后才会给定地图ID）
    /// </summary>
    public long mapUID;

    /// <summary>
    /// 池子id
    /// </summary>
    public string chapterID;

    /// <summary>
    /// 地图深度
    /// </summary>
    public int maxDeep;

    // 这两个主要是为了实现拖动用的，和地图生成没有关系
    public float x_offset;
    public float y_offset;

    /// <summary>
    /// Each entry is built from a MapNode and turned back with GetMapNode.
    /// </summary>
    public List<ExploreMapNode> nodes;

    public List<ExploreMapEdge> edges;

}
