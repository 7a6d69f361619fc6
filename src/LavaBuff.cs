/*
 * Buff subclass that adds only a public counter starting at 1.
 */
using UnityEngine;

public class LavaBuff : BaseBuff
{
    public int sCount = 1;

}
