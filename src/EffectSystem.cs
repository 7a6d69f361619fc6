/*
 * Spawns pooled visual effects and updates them each frame until they flag themselves removed.
 * NewEffect takes an effect from the pool through CreateEffect, places it under a shared parent
 * and tracks it. OnUpdate ticks the tracked effects and hands removed ones back to the pool.
 * OnStart creates the shared parent only once.
 */
using echo.common.container;
using echo.common.structures;
using System.Collections.Generic;
using UnityEngine;

public class EffectSystem : Aspect,IStart,IUpdate
{
    private List<EffectHandler> m_effectList = new List<EffectHandler>();

    private Transform m_effectParent;

    public void OnStart()
    {
        if(m_effectParent == null)
        {
            m_effectParent = new GameObject("Effect Parent").transform;
            m_effectParent.position = Vector3.zero;
        }
    }

    public void OnUpdate(float deltaTime)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            EffectHandler effect = m_effectList[i];
            if (effect.IsRemoved)
            {
                PoolManager.Enqueue(effect.GetComponent<Poolable>());
                // Swap-remove: the last effect fills slot i and i steps back so the moved one is
                // checked. With [A,B,C] and B removed, C moves to slot 1 and is visited next; list
                // order is not kept.
                m_effectList[i] = m_effectList[m_effectList.Count - 1];
                m_effectList.RemoveAt(m_effectList.Count - 1);
                i--;
            }
            else
                effect.OnUpdate();
        }
    }

    public EffectHandler NewEffect(string path,Vector3 pos,Quaternion rota)
    {
        EffectHandler handler = CreateEffect(path);
        handler.transform.position = pos;
        handler.transform.rotation = rota;
        return handler;
    }

    public EffectHandler NewEffect(string path,GameObject target)
    {
        return NewEffect(path,target.transform.position, target.transform.rotation);
    }

    private EffectHandler CreateEffect(string effectName)
    {
        // Makes sure a pool exists for this name before dequeuing from it.
        Container.GetAspect<PoolSystem>().CheckPool(effectName);
        GameObject effect = PoolManager.Dequeue(effectName).gameObject;
        EffectHandler effectHandler = effect.GetComponent<EffectHandler>();
        if (effectHandler == null)
        {
            // Objects lacking a handler get one with a Life of 1.5.
            effectHandler = effect.AddComponent<EffectHandler>();
            effectHandler.Life = 1.5f;
            Debug.Log(effectName);
        }
        effectHandler.gameObject.SetActive(true);
        effectHandler.transform.SetParent(m_effectParent);
        effectHandler.transform.localScale = Vector3.one;
        effectHandler.Setup();
        m_effectList.Add(effectHandler);
        return effectHandler;
    }
}
