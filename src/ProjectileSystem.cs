/*
 * Spawns pooled projectile objects under one parent transform and keeps a handler per projectile.
 * Each handler is updated every frame until it reports removal, and its object then goes back to
 * the pool. Creation goes through PoolSystem.CheckPool, so the pool for a resource name exists
 * before the first dequeue.
 */
using System;
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;
using UnityEngine;

public class ProjectileSystem : Aspect, IStart, IUpdate
{
    public Transform Node_Projectile;

    public void OnStart()
    {
        if (Node_Projectile == null)
        {
            Node_Projectile = new GameObject("Skill Parent").transform;
            Node_Projectile.position = Vector3.zero;
        }
    }

    protected List<PrjHandlerBase> m_projectileList = new List<PrjHandlerBase>();

    public void OnUpdate(float deltaTime)
    {
        for (int i = 0; i < m_projectileList.Count; i++)
        {
            PrjHandlerBase projectile = m_projectileList[i];
            if (projectile.IsRemoved)
            {
                Poolable poolable = projectile.Projectile.GetComponent<Poolable>();
                PoolManager.Enqueue(poolable);
                //remove
                m_projectileList[i--] = m_projectileList[m_projectileList.Count - 1];
                m_projectileList.RemoveAt(m_projectileList.Count - 1);
            }
            else
            {
                projectile.Update();
            }
        }
    }

    public PrjHandlerBase AddProjectile(ePrjType ePrj, string prjName,
        Vector3 pos, Quaternion rota)
    {
        PrjHandlerBase proj = CreateProjectile(ePrj, prjName);
        proj.Projectile.position = pos;
        proj.Projectile.rotation = rota;
        return proj;
    }

    public PrjHandlerBase AddProjectile(ePrjType ePrj, string prjName, Transform node)
    {
        return AddProjectile(ePrj, prjName, node.position, node.rotation);
    }

    /// <summary>
    /// Only RangePrj and DelayPrj are accepted, and any other type throws before a pooled object is
    /// taken. The object is reactivated, parented under Node_Projectile with unit scale, and
    /// registered for updates.
    /// </summary>
    PrjHandlerBase CreateProjectile(ePrjType type, string resourceName)
    {
        PrjHandlerBase prjHandle;
        switch (type)
        {
            case ePrjType.RangePrj:
                prjHandle = new RangePrj();
                break;
            case ePrjType.DelayPrj:
                prjHandle = new DelayPrj();
                break;
            default:
                throw new Exception("未指定飞行道具类型");
        }
        Container.GetAspect<PoolSystem>().CheckPool(resourceName);
        GameObject go = PoolManager.Dequeue(resourceName).gameObject;
        go.SetActive(true);
        go.transform.SetParent(Node_Projectile);
        go.transform.localScale = Vector3.one;
        prjHandle.Projectile = go.transform;
        m_projectileList.Add(prjHandle);

        return prjHandle;
    }
}
