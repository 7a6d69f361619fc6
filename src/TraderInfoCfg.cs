/*
 * Parses a trader row: an ID, a type, a name and a description, followed by item IDs, price
 * factors and groups.
 */
using System;

public class TraderInfoCfg : BaseResData
{
    public int Type;
    public string Name;
    public string Desc;
    public string[] Items;
    public float[] PriceFix;
    public string[] Group;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Type);
        ResourceInitUtil.InitField(arr[2], out Name);
        ResourceInitUtil.InitField(arr[3], out Desc);
        // Items and PriceFix each come from a single cell through InitShortArray, while Group
        // spans two columns, 6 and 7.
        ResourceInitUtil.InitShortArray(arr[4], out Items);
        ResourceInitUtil.InitShortArray(arr[5], out PriceFix);
        ResourceInitUtil.InitDefaultArray(arr, 6, 7, out Group);

    }

    public static bool HasKey { get { return true; } }


}
