/*
 * Levels of path smoothing: none, a quick pass or a precise one.
 */
using UnityEngine;

public enum SmoothPathsType
{
    NONE,
    QUICK,
    PRECISE,
}
