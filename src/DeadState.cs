/*
 * Death state: on start it plays Dead, disables the capsule collider, clears skills, spawns a
 * death effect and frees the map node. Update then waits deadDelay seconds, sinks the model for
 * downTime seconds and finally sets CanReap.
 */
using UnityEngine;

public class DeadState : ActionState
{
    public DeadState(Role role) : base(role)
    {

    }

    public override void OnStart(params object[] p)
    {
        role.Animator.CrossFadeInFixedTime("Dead", 0.15f);

        role.Model.GetComponent<CapsuleCollider>().enabled = false;

        role.SkillGroup.Clear();

        BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_Death", role.Model);

        // Reset on every start: after the 2 s delay, the model sinks at 0.5 units per second for 4
        // s, about 2 units in all.
        downTime = 4;
        deadCount = 0f;

        BattleMono.GetSystem<MapSystem>().ReleaseRole(role);

    }

    float deadCount;
    float deadDelay = 2;

    float downSpeed = 0.5f;
    float downTime = 2;

    public override void Update()
    {
        deadCount += Time.deltaTime;

        if (deadCount < deadDelay)
            return;


        downTime -= Time.deltaTime;

        if (downTime > 0 && role.Model != null)
        {
            role.Model.transform.Translate(Vector3.down * downSpeed * Time.deltaTime);
        }
        else
        {
            role.CanReap = true;
        }
    }
}
