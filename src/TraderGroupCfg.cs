/*
 * Parses a three-column trader group row from a '|'-separated string: an ID, an integer type and a
 * minimum depth.
 */
using System;

public class TraderGroupCfg : BaseResData
{
    public int Type;
    public int MinDeep;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Type);
        ResourceInitUtil.InitField(arr[2], out MinDeep);

    }

    public static bool HasKey { get { return true; } }


}
