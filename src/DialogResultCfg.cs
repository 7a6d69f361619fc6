/*
 * Parses a dialog result row: an ID, a result type, a description, two integer arguments and a
 * string value.
 */
using System;

public class DialogResultCfg : BaseResData
{
    public DialogResTypes Type;
    public string Desc;
    public int arg1;
    public int arg2;
    public string value;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        // The cast accepts any integer, even one with no named enum member, while an empty or
        // non-numeric cell makes int.Parse throw.
        this.Type = (DialogResTypes)int.Parse(arr[1]);
        ResourceInitUtil.InitField(arr[2], out Desc);
        ResourceInitUtil.InitField(arr[3], out arg1);
        ResourceInitUtil.InitField(arr[4], out arg2);
        ResourceInitUtil.InitField(arr[5], out value);

    }

    public static bool HasKey { get { return true; } }


}
