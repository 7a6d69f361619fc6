/*
 * Turns one '|'-separated row into a buff definition. Columns 0 to 9 fill the scalar fields in
 * order, and the columns after them feed a single PropertyData.
 */
using System;

public class BuffCfg : BaseResData
{
    public string Icon;
    public string Name;
    public string Desc;
    public string EffectDesc;
    public string Group;
    public string Class;
    public float Life;
    public string VFX;
    public int Level;
    public PropertyData PropertyData;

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
        ResourceInitUtil.InitField(arr[7], out Life);
        ResourceInitUtil.InitField(arr[8], out VFX);
        ResourceInitUtil.InitField(arr[9], out Level);
        // Passes the whole column array with start 10, end 11 and a width of 2, which matches
        // PropertyData.Init reading the type at start and the value at start + 1.
        ResourceInitUtil.InitUserField(arr, 10, 11, 2, out this.PropertyData);


    }

    public static bool HasKey { get { return true; } }


}
