/*
 * Exposes a single PlayerControl instance with entry points for movement and skill input.
 */
using echo.common.structures;
using UnityEngine;

public class PlayerControl : Singleton<PlayerControl>
{

    public void Init()
    {

    }

    public void Move(Vector2 vector2)
    {

    }

    public void MoveEnd()
    {

    }

    public void Skill(int count)
    {
    }

    public void StopSkill()
    {
    }
}
