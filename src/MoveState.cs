/*
 * Moves a role along a planned path across map nodes. Update runs three phases kept in two flags:
 * request a path toward the enemy camp, wait for the planner's result, then follow the path edge
 * by edge. At the start of each edge it stops if an enemy is already in attack range. Otherwise it
 * replans when no remaining node holds an enemy or when the next node is taken; if not, it binds
 * the role to that node before steering toward it. On exit the model is tweened back onto its map
 * node and steering stops.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MoveState : ActionState
{
    public MoveState(Role role) : base(role)
    {
        state = eActionState.Move;
        m_mapSystem = BattleMono.GetSystem<MapSystem>();
        m_unitTrans = BattleMono.Instance.UnitParent;
    }

    /// <summary>
    /// True after a path request is sent and until the planner returns a result.
    /// </summary>
    bool m_isWaitPath = false;
    /// <summary>
    /// True while a found path is being followed; clearing both flags makes the next Update request
    /// a new path.
    /// </summary>
    bool m_hasPath = false;
    /// <summary>
    /// True while the current edge's target node has not yet been claimed by this role.
    /// </summary>
    bool m_edgeFirstStep = true;
    /// <summary>
    /// Points into the planner's CurrentPath; it moves forward with Next and becomes null once the
    /// path is used up.
    /// </summary>
    LinkedListNode<PathEdge> m_currentEdge;

    MapSystem m_mapSystem;
    Transform m_unitTrans;

    public override void OnStart(params object[] p)
    {
        role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
        
        m_isWaitPath = false;
        m_hasPath = false;
        // m_edgeFirstStep is not reset here because sending the next path request sets it to true.
        m_currentEdge = null;
    }

    public override void Update()
    {
        // Max speed is refreshed from the property each frame, so changes apply while the role is
        // moving.
        role.Steering.maxSpeed = role.GetProperty(PropertyType.MoveSpeed);
        
        // dir stays zero except while steering along a claimed edge, so request, wait and claim
        // frames pass a zero direction to SteerMove.
        Vector3 dir = Vector3.zero;

        if (!m_hasPath && !m_isWaitPath) //向主系统发起寻路请求
        {
            role.PathPlaner.RequestPathToEnemy(role.Camp);
            m_isWaitPath = true;
            m_edgeFirstStep = true;
        }
        else if (!m_hasPath) //等待返回寻路结果
        {
            // Any result other than FOUND or NOT_FOUND leaves both flags as they are, and the next
            // frame checks again.
            if (role.PathPlaner.CurrentResult == SearchResult.FOUND)
            {
                m_hasPath = true;
                m_currentEdge = role.PathPlaner.CurrentPath.First;
            }

            if (role.PathPlaner.CurrentResult == SearchResult.NOT_FOUND)
            {
                Debug.Log("Not Found");
                role.SetState(eActionState.Idle);
            }
        }
        else //已经获取路径，移动直到路径结束
        {
            role.Animator.SetFloat("Speed", 1);

            // Path used up: both flags are cleared so the next frame requests a fresh path.
            if (m_currentEdge == null)
            {
                m_isWaitPath = false;
                m_hasPath = false;
                return;
            }

            foreach (var item in role.PathPlaner.CurrentPath)
            {              
                // Path points are local to the unit parent, so they are turned into world space
                // and raised one unit before being drawn as debug lines.
                Debug.DrawLine(m_unitTrans.TransformPoint(item.Source + Vector3.up), m_unitTrans.TransformPoint(item.Target + Vector3.up), Color.red);
            }

            //边对象的第一个step需要占用目标节点

            if (m_edgeFirstStep)
            {

                Role r = GetAttackTargetInRange();
                if(r != null)
                {
                    role.PropertyGroup.Target = r;
                    role.SetState(eActionState.Idle);
                    return;
                }

                var edge = m_currentEdge;

                // needReplan is cleared only if some remaining edge's target holds a role of
                // another camp; empty or friendly nodes leave it true.
                bool needReplan = true;
                while (edge != null)
                {
                    Role enemy = m_mapSystem.GetNodeRole(edge.Value.Target);

                    if (enemy == null) //无role
                    {
                       
                    }
                    else if (role.Camp == enemy.Camp) //有role，且一致
                    {
                     
                    }
                    else //有role，且不一致
                    {
                        needReplan = false;
                        break;
                    }

                    edge = edge.Next;
                }

                // With an attack target in the attack direction, a Player stepping toward lower x
                // while the node to its source's right is free replans; a Monster stepping toward
                // higher x with the left node free does the same.
                if (HasTargetInAttackDirection()) //考虑攻击对象阻挡路线
                {                  
                    if(role.Camp == eCamp.Player)
                    {
                        if (m_currentEdge.Value.Target.x < m_currentEdge.Value.Source.x && !m_mapSystem.IsNodeTaken(m_currentEdge.Value.Source + Vector3.right))
                        {
                            needReplan = true;
                        }
                    }
                    else if(role.Camp == eCamp.Monster)
                    {
                        if (m_currentEdge.Value.Target.x > m_currentEdge.Value.Source.x && !m_mapSystem.IsNodeTaken(m_currentEdge.Value.Source + Vector3.left))
                        {
                            needReplan = true;
                        }
                    }
                }

                // A taken next node forces a replan even when an enemy lies further along the
                // path.
                if (m_mapSystem.IsNodeTaken(m_currentEdge.Value.Target))
                {
                    needReplan = true;
                }

                if (needReplan)
                {
                    m_isWaitPath = false;
                    m_hasPath = false;
                    return;
                }

                // The target node is bound once, on the first step of its edge; later frames only
                // steer toward it.
                m_edgeFirstStep = false;
                m_mapSystem.BindRole(role, m_currentEdge.Value.Target);
            }
            else
            {
                // Compared with localPosition because path positions are in the unit parent's
                // local space.
                dir = m_currentEdge.Value.Target - role.Model.transform.localPosition;
                // Within 0.1 units (squared 0.01) the edge counts as reached, and the next edge
                // must claim its node first.
                if (dir.sqrMagnitude < 0.01f)
                {
                    m_currentEdge = m_currentEdge.Next;
                    m_edgeFirstStep = true;
                }
            }
        }
    

        role.Steering.SteerMove(dir.normalized, Time.deltaTime);
    }


    public override void OnExit()
    {
        base.OnExit();

        // If the model is more than 0.1 units from its map node on exit, DOTween slides it there
        // over 0.2 s.
        Vector3 v = m_mapSystem.GetNodePosition(role.MapNode);

        if (Vector3.SqrMagnitude(v - role.Model.transform.localPosition) > 0.01f)
        {
            role.Model.transform.DOLocalMove(v, 0.2f);
        }
        role.Steering.StopMove();
    }
}
