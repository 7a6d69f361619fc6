/*
 * Sits on a unit's GameObject and holds a back reference and indexed node transforms. It relays
 * each animation event string to AnimCall when AnimCall is set.
 */
using UnityEngine;

public class Unit_Prefab : MonoBehaviour
{
    public object UnitHandler;
    public Transform[] Nodes;
    public Transform GetNode(int index)
    {
        return Nodes[index];
    }
    public StrDelegate AnimCall;
    public void OnAnimCall(string str)
    {
        AnimCall?.Invoke(str);
    }
}
