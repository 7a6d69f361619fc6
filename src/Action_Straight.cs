/*
 * Moves its object along Direction at Speed each frame until Range is used up, invokes StopAction
 * once at that moment, then counts Delay down and destroys the object.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Action_Straight : MonoBehaviour
{
    public float Range;
    public float Speed;
    public float Delay;
    public Vector3 Direction;
    public Action StopAction;

    private void Update()
    {
        if (Range > 0)
        {
            float v = Speed * Time.deltaTime;
            transform.position += Direction * v;
            // Range shrinks by Speed times frame time, so it equals the distance travelled only
            // when Direction has unit length.
            Range -= v;

            if (Range <= 0)
            {
                StopAction?.Invoke();
            }
        }
        else
        {
            if (Delay > 0)
            {
                Delay -= Time.deltaTime;
                if (Delay <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
