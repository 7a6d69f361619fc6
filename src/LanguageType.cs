/// <summary>
/// 语言类型
/// </summary>
public enum LanguageType
{
    /// <summary>
    /// cn is 0, so a language that was never set defaults to cn.
    /// </summary>
    cn,
    en,
}
