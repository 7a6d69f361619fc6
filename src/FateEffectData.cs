/// <summary>
/// One fate effect read from three consecutive columns: an integer effect type, a count and a data
/// string.
/// </summary>
public class FateEffectData : BaseUserType
{
    public int fateEffectType;
    public int count;
    public string data;

    public override void Init(string[] data, int start, int end)
    {
        ResourceInitUtil.InitField(data[start], out this.fateEffectType);
        ResourceInitUtil.InitField(data[start + 1], out this.count);
        ResourceInitUtil.InitField(data[start + 2], out this.data);
    }

}
