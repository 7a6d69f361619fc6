/// <summary>
/// Wraps a message payload; only the constructor sets Data.
/// </summary>
public class KS_MsgData
{
    public object Data { get; private set; }

    public KS_MsgData(object value)
    {
        Data = value;
    }
}
