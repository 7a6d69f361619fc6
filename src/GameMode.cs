/// <summary>
/// 游戏的模式
/// </summary>
public enum GameMode
{
    /// <summary>
    /// Endless is 0, so a mode that was never set defaults to endless.
    /// </summary>
    Endless,    //无尽模式
    Explore,    //冒险模式
}
