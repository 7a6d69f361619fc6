/// <summary>
/// Localized texts from TextCfg; nothing sets a language, so they are answered in cn, as
/// LanguageType says.
/// </summary>
public class TextManager : Manager<TextManager>
{
    public void InitializeManager(GameBase gameBase)
    {
        // Reads the text table at start so the first screen does not wait for it.
        ConfigManager.GetConfigList<TextCfg>();
    }

    /// <summary>
    /// The cn text of id; an unknown id answers itself.
    /// </summary>
    public static string GetText(string id)
    {
        TextCfg cfg = ConfigManager.GetConfigByID<TextCfg>(id);
        if (cfg == null)
        {
            return id;
        }
        return cfg.Cn;
    }
}
