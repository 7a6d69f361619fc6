/// <summary>
/// One weighted event pool read from five consecutive columns: an event type, its weight and three
/// member IDs.
/// </summary>
public class ExploreMapEventPool : BaseUserType
{
    public ExploreEventTypes type;
    public int weight;
    public string[] members;

    public override void Init(string[] data, int start, int end)
    {
        type = (ExploreEventTypes)int.Parse(data[start]);
        ResourceInitUtil.InitField(data[start + 1], out weight);
        ResourceInitUtil.InitDefaultArray(data, start + 2, start + 4, out members);
    }

}
