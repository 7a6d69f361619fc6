/*
 * Sets the camera rig's position each time it is enabled, choosing by the screen's width-to-height
 * ratio against 1.5.
 */
using UnityEngine;

public class CameraRoot : MonoBehaviour
{
    private void AWake()
    {
    }
    private void OnEnable()
    {
        AdjustCameraPositionByResolution();
    }


    private void AdjustCameraPositionByResolution()
    {
        Resolution r = Screen.currentResolution;
        // A 1920x1080 display gives 1.78 and so takes the else branch.
        if ((float)r.width / (float)r.height < 1.5f)
        {
            transform.position = new Vector3(6, 10.5f, 5.42f);
        }
		else
		{
            transform.position = new Vector3(6, 10.5f, 5.42f);
        }
    }

}
