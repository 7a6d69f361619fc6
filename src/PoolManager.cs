/*
 * Keeps a queue of inactive instances per key, each tagged with a Poolable that holds its key and
 * pooled flag. AddEntry registers a prefab and prepopulates it. Dequeue returns a queued instance
 * or creates one. Enqueue deactivates and reparents returned instances, and destroys them once the
 * queue holds maxCount. The pool dictionary is static, but the parent transform comes from
 * InitializeManager, which must run before anything is enqueued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using echo.common.structures;

public class PoolManager : Manager<PoolManager> {

    static private Transform m_poolTrans;

    public void InitializeManager(GameBase gameBase)
    {
        var go = new GameObject("GameObject Pool Manager");
        go.transform.SetParent(gameBase.transform);
        m_poolTrans = go.transform;
    }

    public static void SetMaxCount(string key, int maxCount)
    {
        // Unknown keys are ignored. Lowering maxCount does not trim the queue; it only limits
        // later Enqueue calls.
        if(pools.ContainsKey(key) == false) { return; }
        pools[key].maxCount = maxCount;
    }

    static public bool AddEntry(string key, GameObject prefab, int prepopulate, 
        int maxCount = 100)
    {
        // A duplicate key returns false and keeps the existing entry and its prefab.
        if(pools.ContainsKey(key) == true)
        {
            return false;
        }

        PoolData data = new PoolData();
        data.prefab = prefab;
        data.maxCount = maxCount;
        data.pool = new Queue<Poolable>(prepopulate);
        pools.Add(key, data);

        // Prepopulated instances go through Enqueue, so they are deactivated, and any beyond
        // maxCount are destroyed. Example: prepopulate 5 with maxCount 3 queues 3 and destroys 2.
        for (int i = 0; i < prepopulate; ++i)
        {       
            Enqueue(CreateInstance(key, prefab));
        }

        return true;
    }

    static public void ClearEntry(string key)
    {
        if (pools.ContainsKey(key) == false)
        {
            return;
        }

        PoolData data = pools[key];
        while (data.pool.Count > 0)
        {
            Poolable poolable = data.pool.Dequeue();
            // Only queued instances are destroyed. Instances in use keep their key, and returning
            // them after removal does nothing, because the key is gone.
            if (poolable != null)
            {
                GameObject.Destroy(poolable.gameObject);
            }
        }

        pools.Remove(key);
    }

    static public void Enqueue(Poolable sender)
    {
        if (sender == null || sender.isPooled == true
            || pools.ContainsKey(sender.key) == false)
        {
            return;
        }

        PoolData data = pools[sender.key];
        if (data.pool.Count >= data.maxCount)
        {
            GameObject.Destroy(sender.gameObject);
            return;
        }

        data.pool.Enqueue(sender);
        sender.isPooled = true;

        sender.transform.SetParent(m_poolTrans);
        sender.gameObject.SetActive(false);
    }

    static public Poolable Dequeue(string key)
    {
        if (pools.ContainsKey(key) == false)
        {
            return null;
        }

        PoolData data = pools[key];
        // A queued instance comes back still inactive and parented under the pool object; the
        // caller must activate and reparent it.
        if (data.pool.Count == 0)
        {
            return CreateInstance(key, data.prefab);
        }

        Poolable poolable = data.pool.Dequeue();
        poolable.isPooled = false;
        return poolable;
    }

    static private Poolable CreateInstance(string key, GameObject prefab)
    {
        // Each new instance gets its own Poolable added, stamped with the key used to return it
        // later.
        Poolable poolable = UnityEngine.Object.Instantiate(prefab).AddComponent<Poolable>();
        poolable.key = key;
        return poolable;
    }

    static Dictionary<string, PoolData> pools = new Dictionary<string, PoolData>();
}
