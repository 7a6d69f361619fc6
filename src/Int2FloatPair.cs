/// <summary>
/// An int key and a float value read from "key,value", e.g. "2,0.5".
/// </summary>
public class Int2FloatPair
{
    public int key;
    public float value;

    public Int2FloatPair(string data)
    {
        string[] arr = data.Split(',');
        ResourceInitUtil.InitField(arr[0], out key);
        ResourceInitUtil.InitField(arr[1], out value);
    }
}
