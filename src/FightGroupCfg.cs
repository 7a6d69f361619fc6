/*
 * Parses a fight group row: an ID, a type, two float ratios and a two-value Gold array taken from
 * columns 4 and 5.
 */
using System;

public class FightGroupCfg : BaseResData
{
    public int Type;
    public float NumRatio;
    public float StarRotio;
    public int[] Gold;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Type);
        ResourceInitUtil.InitField(arr[2], out NumRatio);
        ResourceInitUtil.InitField(arr[3], out StarRotio);
        ResourceInitUtil.InitDefaultArray(arr, 4, 5, out Gold);

    }

    public static bool HasKey { get { return true; } }


}
