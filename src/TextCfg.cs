/*
 * Parses a text row: an ID followed by two strings, Cn and En, from columns 1 and 2.
 */
using System;

public class TextCfg : BaseResData
{
    public string Cn;
    public string En;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Cn);
        ResourceInitUtil.InitField(arr[2], out En);

    }

    public static bool HasKey { get { return true; } }


}
