/*
 * Parses an enemy pool row that is keyed by class, not ID. The class is followed by rarity, a
 * melee flag, a minimum depth and groups from columns 4 to 6.
 */
using System;

public class FightEnemyInfoCfg : BaseResData
{
    public string Class;
    public int Rare;
    public bool isMelee;
    public int minDeep;
    public string[] Group;

    public override void FillData(string data)
    {
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out Class);
        ResourceInitUtil.InitField(arr[1], out Rare);
        ResourceInitUtil.InitField(arr[2], out isMelee);
        ResourceInitUtil.InitField(arr[3], out minDeep);
        ResourceInitUtil.InitDefaultArray(arr, 4, 6, out Group);

    }

    /// <summary>
    /// False, and unlike every other FillData shown, this one never assigns ID from the row.
    /// </summary>
    public static bool HasKey { get { return false; } }


}
