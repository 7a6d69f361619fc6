/*
 * Parses one '|'-separated config row into a battle item definition, with each column mapped by
 * fixed position to one field, so the row needs at least nine columns.
 */
using System;

public class BattleItemCfg : BaseResData
{
    public BattleItemType Type;
    public string Name;
    public string Desc;
    public string Icon;
    public int Rare;
    public string Propertys;
    public int Count;
    public int Price;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        // The type column goes through int.Parse and a cast instead of InitField, so an empty or
        // non-numeric cell throws.
        this.Type = (BattleItemType)int.Parse(arr[1]);
        ResourceInitUtil.InitField(arr[2], out Name);
        ResourceInitUtil.InitField(arr[3], out Desc);
        ResourceInitUtil.InitField(arr[4], out Icon);
        ResourceInitUtil.InitField(arr[5], out Rare);
        ResourceInitUtil.InitField(arr[6], out Propertys);
        ResourceInitUtil.InitField(arr[7], out Count);
        ResourceInitUtil.InitField(arr[8], out Price);

    }

    /// <summary>
    /// Returns true; in the tables shown, HasKey is true exactly where FillData reads column 0 into
    /// ID.
    /// </summary>
    public static bool HasKey { get { return true; } }


}
