/*
 * Parses a role row into its stats and references. These are an ID, Next, display text, class,
 * rarity and level, a model, attack range and speeds, health and combat stats, two skill IDs, and
 * fates.
 */
using System;

public class RoleCfg : BaseResData
{
    public string Next;
    public string Icon;
    public string Name;
    public string Desc;
    public string Class;
    public int Rare;
    public int Level;
    public string Model;
    public float AttackRange;
    public float AttackSpeed;
    public float MoveSpeed;
    public float WarnRange;
    public int Health;
    public int Attack;
    public int Armor;
    public int mArmor;
    public int mAttack;
    public float Critical;
    public float CriticalDamage;
    public float Dodge;
    public string AttackSkill;
    public string PowerSkill;
    public string[] Fates;

    public override void FillData(string data)
    {
        // Splitting on a single char keeps empty cells, so a blank column still holds its position
        // and every later index stays aligned.
        string[] arr = data.Split('|');
        ResourceInitUtil.InitField(arr[0], out ID);
        ResourceInitUtil.InitField(arr[1], out Next);
        ResourceInitUtil.InitField(arr[2], out Icon);
        ResourceInitUtil.InitField(arr[3], out Name);
        ResourceInitUtil.InitField(arr[4], out Desc);
        ResourceInitUtil.InitField(arr[5], out Class);
        ResourceInitUtil.InitField(arr[6], out Rare);
        ResourceInitUtil.InitField(arr[7], out Level);
        ResourceInitUtil.InitField(arr[8], out Model);
        ResourceInitUtil.InitField(arr[9], out AttackRange);
        ResourceInitUtil.InitField(arr[10], out AttackSpeed);
        ResourceInitUtil.InitField(arr[11], out MoveSpeed);
        ResourceInitUtil.InitField(arr[12], out WarnRange);
        ResourceInitUtil.InitField(arr[13], out Health);
        ResourceInitUtil.InitField(arr[14], out Attack);
        ResourceInitUtil.InitField(arr[15], out Armor);
        ResourceInitUtil.InitField(arr[16], out mArmor);
        ResourceInitUtil.InitField(arr[17], out mAttack);
        ResourceInitUtil.InitField(arr[18], out Critical);
        ResourceInitUtil.InitField(arr[19], out CriticalDamage);
        ResourceInitUtil.InitField(arr[20], out Dodge);
        ResourceInitUtil.InitField(arr[21], out this.AttackSkill);
        ResourceInitUtil.InitField(arr[22], out PowerSkill);
        // Fates spans columns 23 to 25, three cells, so a full row has 26 columns.
        ResourceInitUtil.InitDefaultArray(arr, 23, 25, out Fates);

    }

    public static bool HasKey { get { return true; } }


}
