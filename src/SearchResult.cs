/// <summary>
/// 路径查找的状态
/// </summary>
public enum SearchResult
{
    /// <summary>
    /// NOT_FOUND is 0, so a result that was never set means no path.
    /// </summary>
    NOT_FOUND,
    FOUND,
    INCOMPLETE,
}
