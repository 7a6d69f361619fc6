using System.Collections.Generic;

/// <summary>
/// interest is per mille, so the default 10 means 1%: an income of 500 gives 5.
/// </summary>
public class ExploreData : ISaveData
{

    public BattleData BattleData;

    /// <summary>
    /// Starts at -1 rather than 0, so an unset id is distinguishable from id 0.
    /// </summary>
    public long MapUID = -1;

    // 接近/已经通过的结点（随机结点）
    public List<int> exploredNodes = new List<int>();

    /// <summary>
    /// 探险进度，-1表示没有探险，其他的数字表示探险编号，0表示刚刚开始进行探险
    /// 编号为对应路径上的结点
    /// </summary>
    public int curNode = -1;

    /// <summary>
    /// 当前拥有的金币
    /// </summary>
    public int income = 0;

    /// <summary>
    /// 利息率，千分数
    /// </summary>
    public int interest = 10;
}
