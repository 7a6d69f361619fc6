/*
 * Advances registered path searches one step at a time in round-robin order, capping the steps per
 * frame so the work spreads over several updates. A search leaves the list once CycleOnce reports
 * anything other than INCOMPLETE. m_curSearchIndex carries over between frames, so the next frame
 * resumes where this one stopped.
 */
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;
using UnityEngine;

public class NavSystem : Aspect, IUpdate
{
    private List<PathPlaner> m_searchRequests;
    private int m_curSearchIndex; //避免侵略者始终从列表的固定位置开始循环
    private int m_numSearchCyclesPerUpdate = 500;

    public NavSystem()
    {
        m_searchRequests = new List<PathPlaner>();
    }

    public void OnUpdate(float deltaTime)
    {
        int numCyclesRemaining = m_numSearchCyclesPerUpdate;
        while (m_searchRequests.Count > 0)
        {
            if (m_curSearchIndex >= m_searchRequests.Count)
            {
                m_curSearchIndex = 0;
            }

            if (m_searchRequests[m_curSearchIndex].CycleOnce() != SearchResult.INCOMPLETE)
            {
                //如果移除 循环需要前移一位
                m_searchRequests.RemoveAt(m_curSearchIndex--);
            }
            ++m_curSearchIndex;

            --numCyclesRemaining;
            // The check follows the decrement, so a budget of 500 allows 501 CycleOnce calls per
            // update before breaking.
            if (numCyclesRemaining < 0)
            {
                break;
            }
        }
    }

    public void Register(PathPlaner pathPlaner)
    {
        if (!m_searchRequests.Contains(pathPlaner))
        {
            m_searchRequests.Add(pathPlaner);
        }
    }

    //从所有寻路计划中移除一个寻路计划
    public void UnRegister(PathPlaner pathPlaner)
    {
        m_searchRequests.Remove(pathPlaner);
    }

    public int GetNumActiveSearches()
    {
        return m_searchRequests.Count;
    }
}
