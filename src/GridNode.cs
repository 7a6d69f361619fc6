/// <summary>
/// Child slots of a grid handler (BaseGridHandler.GetNode): the check hint first, then the visual.
/// </summary>
public enum GridNode
{
    vfxCheckHint = 0,   //检测提示特效
    visual = 1,         //格子显示
}
