/// <summary>
/// An int key and a string value read from "key,value", e.g. "3,Buff_Atk" (SkillCfg.Values items).
/// </summary>
public class Int2StringPair
{
    public int key;
    public string value;

    public Int2StringPair(string data)
    {
        string[] arr = data.Split(',');
        ResourceInitUtil.InitField(arr[0], out key);
        ResourceInitUtil.InitField(arr[1], out value);
    }
}
