/// <summary>
/// Endless-run save: battle data, plus the wave that ends the run, which is five unless set.
/// </summary>
public class EndlessData : ISaveData
{
    public BattleData BattleData;

    public int EndWave = 5;
}
