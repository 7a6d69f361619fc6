/// <summary>
/// A typed item ID with a count; ToString renders it as type_ID xcount.
/// </summary>
public class BattleItem
{
    public BattleItemType itemType;

    public string itemID;

    public int count;

    public override string ToString()
    {
        return itemType + "_" + itemID + " x" + count;
    }
    
}
