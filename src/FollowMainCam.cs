/*
 * Copies the main camera's position and rotation every frame. On a frame with no reference it only
 * fetches one, and it starts following on the next frame.
 */
using SeltaVel.Effects.Cameras;
using UnityEngine;

public class FollowMainCam : MonoBehaviour
{
    public void Update()
    {
        if (this.mainCam)
        {
            base.transform.position = this.mainCam.transform.position;
            base.transform.rotation = this.mainCam.transform.rotation;
        }
        else
        {
            this.mainCam = CameraManager.GetSingleton().transform;
        }
    }

    public Transform mainCam;
}
