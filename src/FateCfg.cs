/*
 * Parses a fate row: an ID, icon, name, two descriptions, group and class in columns 0 to 6,
 * followed by a block of effect entries.
 */
using System;

public class FateCfg : BaseResData
{
    public string Icon;
    public string Name;
    public string Desc;
    public string EffectDesc;
    public string Group;
    public string Class;
    public FateEffectData[] EffectData;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Icon);
        ResourceInitUtil.InitField(arr[2], out Name);
        ResourceInitUtil.InitField(arr[3], out Desc);
        ResourceInitUtil.InitField(arr[4], out EffectDesc);
        ResourceInitUtil.InitField(arr[5], out Group);
        ResourceInitUtil.InitField(arr[6], out Class);
        // Columns 7 to 15 are nine cells, and each FateEffectData reads three (type, count, data
        // string), giving three effects.
        ResourceInitUtil.InitUserArray(arr, 7, 15, 3, out EffectData);

    }

    public static bool HasKey { get { return true; } }


}
