using System.Collections.Generic;
using UnityEngine;
using echo.common.structures;

/// <summary>
/// Loads every prefab, effect, card and clip through Resources and keeps what was loaded per path
/// until UnloadAssetBundle releases it.
/// </summary>
public class ResourceManager : Manager<ResourceManager>
{
    private Dictionary<string, Object> m_loadedAssets = new Dictionary<string, Object>();

    public void InitializeManager(GameBase gameBase)
    {
        m_loadedAssets.Clear();
    }

    public static Object LoadPrefabSync(string path)
    {
        Object asset;
        if (!Instance.m_loadedAssets.TryGetValue(path, out asset) || asset == null)
        {
            asset = Resources.Load(path);
            Instance.m_loadedAssets[path] = asset;
        }
        return asset;
    }

    public static GameObject AllocObjectSync(string path)
    {
        return Object.Instantiate(LoadPrefabSync(path) as GameObject);
    }

    /// <summary>
    /// Releases the path; with unloadAll the loaded asset itself is destroyed too.
    /// </summary>
    public static void UnloadAssetBundle(string path, bool unloadAll)
    {
        Object asset;
        if (Instance.m_loadedAssets.TryGetValue(path, out asset))
        {
            Instance.m_loadedAssets.Remove(path);
            if (unloadAll && asset != null)
            {
                Object.DestroyImmediate(asset, true);
            }
        }
    }
}
