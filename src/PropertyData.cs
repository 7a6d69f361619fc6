/// <summary>
/// A property modifier read from two columns: an integer type, then a float value.
/// </summary>
public class PropertyData : BaseUserType
{
    public int PropertyType;
    public float Value;

    public override void Init(string[] data, int start, int end)
    {
        ResourceInitUtil.InitField(data[start], out this.PropertyType);
        ResourceInitUtil.InitField(data[start + 1], out this.Value);
    }

}
