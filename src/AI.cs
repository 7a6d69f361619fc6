/*
 * Holds a role, navigation agent, target role and position list; only InitRole assigns anything,
 * storing the given role.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;



public class AI
{
    public Role Role;
    public NavMeshAgent Agent;
    public Role Target;
    public List<Vector3> Pos;

    public void InitRole(Role role)
    {
        Role = role;
    }

    void Update()
    {
    }

}
