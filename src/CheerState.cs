/*
 * Cheer state: on start it frees the role's map node through MapSystem and cross-fades to the
 * Cheer animation.
 */
using UnityEngine;

public class CheerState: ActionState
    {
        public CheerState(Role role):base(role)
        {

        }

        public override void OnStart(params object[] p)
        {
            BattleMono.GetSystem<MapSystem>().ReleaseRole(role);
            role.Animator.CrossFadeInFixedTime("Cheer", 0.15f);
        }
    }
