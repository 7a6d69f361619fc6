/// <summary>
/// 消息处理器
/// </summary>
public delegate void MsgHandler(params object[] msg);
