/*
 * Boot object: on Awake it sets up the singleton managers, keeps itself across scene loads and
 * opens the start UI; each frame it drives the audio manager's update.
 */
using UnityEngine;
using echo.common.structures;

public class GameBase : MonoBehaviour
{
    public Texture2D noise;
    private void Awake()
    {
        // The noise texture is handed to PerturbUtils before the managers start.
        PerturbUtils.noiseSource = noise;

        // 设置游戏不自动休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Singleton<ResourceManager>.Instance.InitializeManager(this);
        Singleton<UIManager>.Instance.InitializeManager(this);
        Singleton<PoolManager>.Instance.InitializeManager(this);
        Singleton<AudioManager>.Instance.InitializeManager(this);
        Singleton<TextManager>.Instance.InitializeManager(this);
        Singleton<GameDataManager>.Instance.InitializeManager(this);
        Singleton<LoadManager>.Instance.InitializeManager(this);

        // 跨场景不删除
        DontDestroyOnLoad(gameObject);

        // 打开启动UI
        UIManager.OpenUI<StartUI>();
    }

    private void Update()
    {
        Singleton<AudioManager>.Instance.OnUpdate(Time.deltaTime);
    }
}
