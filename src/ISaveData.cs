/// <summary>
/// Marks the data GameDataManager saves as XML, one file per type.
/// </summary>
public interface ISaveData
{
}
