/*
 * Hands out enemy spawn points from the last array entry down to the first, then wraps back to the
 * end. Init sets the starting point; with three points, calls return indices 2, 1, 0, 2 and so on.
 */
using UnityEngine;

public class MapCtr : MonoBehaviour
{
    public Transform PlayerBorn;
    public Transform[] EnemyBorns;
    private int count;

    public void Init()
    {
        count = EnemyBorns.Length - 1;
    }

    public Transform GetEnemyBornPoint()
    {
        int result = count;
        count--;
        
        if (count < 0)
        {
            count = EnemyBorns.Length - 1;
            return EnemyBorns[result];
        }
        return EnemyBorns[result];
    }
}
