/// <summary>
/// Message names sent as MessageName.X.ToString(); they match MsgDefine's strings.
/// </summary>
public enum MessageName
{
    ExploreDialogResult,    //探险对话的结果
    ExploreDialogOver,      //探险对话结束
}
