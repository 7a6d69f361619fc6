using UnityEngine;

public class CameraCtr : MonoBehaviour
{
    public Camera Cam;
    public Transform Node;
    public float FollowLerp;
    private void Update()
    {
        if (Node != null)
        {
            // Moves FollowLerp * deltaTime of the gap each Update: FollowLerp 5 at 50 fps gives
            // 10%, and any product above 1 snaps to the target.
            this.transform.position = Vector3.Lerp(this.transform.position,Node.position, FollowLerp * Time.deltaTime);
        }
    }

    public void Init(Vector3 pos)
    {
        this.transform.position = pos;
    }
}
