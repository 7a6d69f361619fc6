/// <summary>
/// Abstract round phase, driven through start, per-frame update and end hooks, that shares the
/// battle logic and a time value.
/// </summary>
public abstract class BattleStage
{
    protected BaseBattleLogic m_battleLogic;
    protected float time;


    public BattleStage(BaseBattleLogic battleLogic)
    {
        m_battleLogic = battleLogic;
    }

    public abstract void OnStageStart();

    public abstract void OnStageUpdate();

    public abstract void OnStageEnd();
}
