/*
 * Save record holding a key, version and build numbers, and the highest endless-mode wave, which
 * starts at 20.
 */
using System.Xml.Serialization;

/// 游戏基础数据
/// 无限模式信息等

public class BaseGameData : ISaveData
{
    [XmlIgnore] public const int CUR_VERSION = 113;
    [XmlIgnore] public const int CUR_BUILD = 1;

    public string key;
    public int version;
    public int build;

    /// <summary>
    /// 无限模式最高波数
    /// </summary>
    public int endlessMaxLevel = 20;
}
