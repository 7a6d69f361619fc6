/*
 * Parses a dialog event row: an ID, a name and a description, followed by a block of choices and a
 * group list.
 */
using System;

public class DialogInfoCfg : BaseResData
{
    public string Name;
    public string Describe;
    public ExploreDialogChoice[] Choices;
    public string[] Group;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Name);
        ResourceInitUtil.InitField(arr[2], out Describe);
        // Columns 3 to 23 are 21 cells, and each ExploreDialogChoice reads seven (text, three
        // weights, three result IDs), so three choices fit.
        ResourceInitUtil.InitUserArray(arr, 3, 23, 7, out Choices);
        ResourceInitUtil.InitDefaultArray(arr, 24, 25, out Group);

    }

    public static bool HasKey { get { return true; } }


}
