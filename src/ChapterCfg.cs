/*
 * Reads one '|'-separated chapter row. Fifteen leading columns give the name, battleground, depth,
 * path count, merge ranges, start and end property fix, and hidden-event count range. The columns
 * after them hold the event pools.
 */
using System;

public class ChapterCfg : BaseResData
{
    public string Name;
    public string Desc;
    public string BattleGround;
    public int MaxDeep;
    public int NumPath;
    public int MinMerge;
    public int MaxMerge;
    public int MinMergeLength;
    public int MaxMergeLength;
    public int DontMergeDeep;
    public float StartPropertyFix;
    public float EndPropertyFix;
    public int MinNumHideEvent;
    public int MaxNumHideEvent;
    public ExploreMapEventPool[] Pool;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Name);
        ResourceInitUtil.InitField(arr[2], out Desc);
        ResourceInitUtil.InitField(arr[3], out BattleGround);
        ResourceInitUtil.InitField(arr[4], out MaxDeep);
        ResourceInitUtil.InitField(arr[5], out NumPath);
        ResourceInitUtil.InitField(arr[6], out MinMerge);
        ResourceInitUtil.InitField(arr[7], out MaxMerge);
        ResourceInitUtil.InitField(arr[8], out MinMergeLength);
        ResourceInitUtil.InitField(arr[9], out MaxMergeLength);
        ResourceInitUtil.InitField(arr[10], out DontMergeDeep);
        ResourceInitUtil.InitField(arr[11], out StartPropertyFix);
        ResourceInitUtil.InitField(arr[12], out EndPropertyFix);
        ResourceInitUtil.InitField(arr[13], out MinNumHideEvent);
        ResourceInitUtil.InitField(arr[14], out MaxNumHideEvent);
        // Columns 15 to 29 span fifteen cells, and each ExploreMapEventPool reads five of them
        // (type, weight, then members from start + 2 to start + 4), so the row has room for three
        // pools.
        ResourceInitUtil.InitUserArray(arr, 15, 29, 5, out Pool);

    }

    public static bool HasKey { get { return true; } }


}
