/*
 * Counts Delay down by frame time and calls Action once, on the frame it reaches zero or below; a
 * Delay that starts at zero or less never fires.
 */
using System;
using UnityEngine;

public class DelayPrj : PrjHandlerBase
{
    public float Delay { get; set; }

    public override void Update()
    {
        if (Delay > 0)
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0)
            {
                Action();
            }
        }
        
    }
}
