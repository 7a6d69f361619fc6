//探险事件类型
public enum ExploreEventTypes
{
    /// <summary>
    /// There are no explicit values, so Fight is 0 and the default, and reordering renumbers all
    /// three.
    /// </summary>
    Fight,      //战斗
    Trader,     //商人
    Dialog,     //对话
}
