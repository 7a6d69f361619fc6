/*
 * Abstract base for game units. Each unit gets a sequential UID from a static counter when
 * constructed, and it holds a prefab and a camp. Subclasses implement OnInit from a RoleCfg and a
 * per-frame Update.
 */
using UnityEngine;

public abstract class Unit
{
    // 单位唯一ID
    public int UID { get; private set; }

    protected static int s_nextUID; // 下一个可用的UID

    public GameObject Prefab { get; set; }

    public eCamp Camp { get; set; }

    // 构造函数自动分配ID
    protected Unit()
    {
        // The counter only increases, so each unit made in a run gets a distinct UID.
        UID = s_nextUID++;
    }

    public  void ClearPrefab()
    {
        GameObject.Destroy(Prefab);
    }

    public abstract void OnInit(RoleCfg config);
    public abstract void Update();
}
