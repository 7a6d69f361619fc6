/*
 * Registers a pool entry per prefab name on first use, loading the prefab synchronously, and
 * remembers the names. ClearPool, also run on destroy, clears each entry and unloads its bundle
 * before forgetting all the names.
 */
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;
using UnityEngine;

public class PoolSystem : Aspect, IDestroy
{
    private HashSet<string> m_poolSet = new HashSet<string>();

    public void CheckPool(string resName)
    {
        if (!m_poolSet.Contains(resName))
        {
            PoolManager.AddEntry(resName, ResourceManager.LoadPrefabSync(resName) as GameObject, 1, 100);
            m_poolSet.Add(resName);
        }
    }

    public void ClearPool()
    {
        foreach (var item in m_poolSet)
        {
            PoolManager.ClearEntry(item);
            ResourceManager.UnloadAssetBundle(item, true);
        }
        m_poolSet.Clear();
    }

    public void OnDestroy()
    {
        ClearPool();
    }
}
