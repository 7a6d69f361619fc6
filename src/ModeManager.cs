/*
 * Records the chosen game mode and loads scene SceneId for both modes. RestartGame deletes that
 * mode's save first, so the reload starts fresh. ReturnLobby loads scene 3 and then opens StartUI.
 */
using UnityEngine;
using echo.common.structures;

public class ModeManager : Manager<ModeManager>
{
    public int SceneId = 4;

    private GameMode m_curGameMode;

    public GameMode CurGameMode { get { return m_curGameMode; } }

    public void StartGame(GameMode mode)
    {
        m_curGameMode = mode;
        // Any other mode value is stored, but no scene is loaded.
        switch (mode)
        {
            case GameMode.Endless:
                StartEndlessMode();
                break;
            case GameMode.Explore:
                StartExploreMode();
                break;
        }
    }

    public void RestartGame()
    {
        switch (m_curGameMode)
        {
            case GameMode.Endless:
                Singleton<GameDataManager>.Instance.Delete<EndlessData>();
                break;
            case GameMode.Explore:
                Singleton<GameDataManager>.Instance.Delete<ExploreData>();
                break;
        }
        // The save is deleted before StartGame, so the reload cannot find the old progress.
        StartGame(m_curGameMode);
    }

    public void ReturnLobby()
    {
        Singleton<LoadManager>.Instance.StartLoadLevel(3,()=> UIManager.OpenUI<StartUI>());
    }


    private void StartEndlessMode()
    {
        Singleton<LoadManager>.Instance.StartLoadLevel(SceneId);
    }

    private void StartExploreMode()
    {
        Singleton<LoadManager>.Instance.StartLoadLevel(SceneId);
    }
}
