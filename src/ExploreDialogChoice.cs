/// <summary>
/// One dialog option read from seven consecutive columns: its text, three result weights, then
/// three result IDs.
/// </summary>
public class ExploreDialogChoice : BaseUserType
{
    public string text;
    public int[] resWeights;
    public string[] resIDs;

    public override void Init(string[] data, int start, int end)
    {
        ResourceInitUtil.InitField(data[start], out text);
        ResourceInitUtil.InitDefaultArray(data, start + 1, start + 3, out resWeights);
        ResourceInitUtil.InitDefaultArray(data, start + 4, start + 6, out resIDs);
    }

}
