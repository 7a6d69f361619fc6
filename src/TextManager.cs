/// <summary>
/// Localized texts from TextCfg, answered in the current language.
/// </summary>
public class TextManager : Manager<TextManager>
{
    /// <summary>
    /// cn unless set, as LanguageType says.
    /// </summary>
    public LanguageType Language { get; set; }

    public void InitializeManager(GameBase gameBase)
    {
        // Reads the text table at start so the first screen does not wait for it.
        ConfigManager.GetConfigList<TextCfg>();
    }

    /// <summary>
    /// The text of id in the current language; an unknown id answers itself.
    /// </summary>
    public static string GetText(string id)
    {
        TextCfg cfg = ConfigManager.GetConfigByID<TextCfg>(id);
        if (cfg == null)
        {
            return id;
        }
        return Instance.Language == LanguageType.en ? cfg.En : cfg.Cn;
    }
}
