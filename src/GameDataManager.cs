/*
 * Stores save objects as XML under persistentDataPath/saves, one file per type named "phoenix."
 * plus the lowercased type name. BaseGameData stays in memory, tagged with the device identifier,
 * and LoadBaseData accepts a stored copy only when its key matches. InitializeManager loads it,
 * then copies EndlessData's EndWave into endlessMaxLevel when version is 110 or lower. When
 * version or build differ from the current constants, it deletes the explore saves and stamps the
 * current values.
 */
using echo.common.structures;
using System;
using System.IO;
using UnityEngine;

public class GameDataManager : Manager<GameDataManager>
{
    XmlSaver xs = new XmlSaver();
    private string m_deviceUniqueIdentifier;

    private BaseGameData gameData;

    public BaseGameData BaseSaveData { get { return gameData; } }

    public void InitializeManager(GameBase gameBase)
    {
        m_deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        gameData = new BaseGameData();
        // The key is set before LoadBaseData so that a file written on the first run carries this
        // device's identifier.
        gameData.key = SystemInfo.deviceUniqueIdentifier;

        LoadBaseData();
        // This must run before the version check below, which overwrites version and would skip
        // this migration.
        if(gameData.version <= 110)
        {
            var data = Load<EndlessData>();
            if (data != null)
            {
                gameData.endlessMaxLevel = data.EndWave;
                SaveBaseData();
            }
        }
        if (gameData.version != BaseGameData.CUR_VERSION || gameData.build != BaseGameData.CUR_BUILD)
        {
            Debug.Log("版本不符!!删除旧存档!");
            Delete<ExploreData>();
            Delete<ExploreMapData>();
            gameData.version = BaseGameData.CUR_VERSION;
            gameData.build = BaseGameData.CUR_BUILD;
            SaveBaseData();
        }
    }

    /// <summary>
    /// 保存游戏
    /// </summary>
    public void SaveBaseData()
    {
        // Example: BaseGameData is written to ".../saves/phoenix.basegamedata".
        var temp_path = GetDataPath() + "/phoenix." + typeof(BaseGameData).Name.ToLower();
        string XMLDataResult = xs.SerializeObject(gameData, typeof(BaseGameData));
        xs.CreateXML(temp_path, XMLDataResult);
        Debug.Log("游戏存储成功");
    }


    /// <summary>
    /// 读取游戏
    /// </summary>
    public void LoadBaseData()
    {
        var temp_path = GetDataPath() + "/phoenix." + typeof(BaseGameData).Name.ToLower();
        if (xs.hasFile(temp_path))
        {
            var temp_xml = xs.LoadXML(temp_path);
            var temp_info = xs.DeserializeObject(temp_xml, typeof(BaseGameData)) as BaseGameData;
            // A file whose key differs is ignored, and the fresh object is kept. The next
            // SaveBaseData overwrites that file.
            if (temp_info.key == m_deviceUniqueIdentifier)
            {
                gameData = temp_info;
            }
        }
        else if (gameData != null)
        {
            Debug.Log("存档文件不存在，新建存档");
            SaveBaseData();
        }
    }

    /// <summary>
    /// 保存游戏
    /// </summary>
    public void Save<T>(T saveData) where T : ISaveData
    {
        var temp_path = GetDataPath() + "/phoenix." + typeof(T).Name.ToLower();
        Debug.Log("SAVE path=" + temp_path);
        string XMLDataResult = xs.SerializeObject(saveData, typeof(T));
        xs.CreateXML(temp_path, XMLDataResult);
    }


    /// <summary>
    /// 读取游戏
    /// </summary>
    public T Load<T>() where T : ISaveData
    {
        // Returns default(T), which is null for reference types, when no file exists;
        // InitializeManager checks for that.
        T temp_info = default(T);
        var temp_path = GetDataPath() + "/phoenix." + typeof(T).Name.ToLower();
        if (xs.hasFile(temp_path))
        {
            var temp_xml = xs.LoadXML(temp_path);

            temp_info = (T)xs.DeserializeObject(temp_xml, typeof(T));
        }
        return temp_info;
    }

    /// <summary>
    /// 删除数据
    /// </summary>
    public void Delete<T>() where T : ISaveData
    {
        var temp_path = GetDataPath() + "/phoenix." + typeof(T).Name.ToLower();
        if (xs.hasFile(temp_path))
        {
            Debug.Log("Delete path=" + temp_path);
            // A missing file is silently skipped.
            File.Delete(temp_path);
        }
    }

    /// <summary>
    /// 获取存储文件夹路径
    /// </summary>
    string GetDataPath()
    {
        //save file path
        var temp_targetSavePath = Application.persistentDataPath + "/saves";
        // The folder is created on demand by every call, so the save, load and delete methods can
        // assume it exists.
        if (!Directory.Exists(temp_targetSavePath))
        {
            Directory.CreateDirectory(temp_targetSavePath);
            Debug.Log("目标存档路径不存在:" + temp_targetSavePath);
            Debug.Log("已根据目标存档位置新建路径");
        }
        return temp_targetSavePath;
    }
}
