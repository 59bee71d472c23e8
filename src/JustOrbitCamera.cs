/*
 * Makes the main camera a child of this object at its origin with no local rotation, and ensures a
 * MouseOrbit component exists. On destroy it detaches the camera, but only if the camera is still
 * parented here.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Effects.Cameras;
using UnityEngine;

public class JustOrbitCamera : MonoBehaviour
{
    public void Awake()
    {
        ExtensionMethods.EnsureComponent<MouseOrbit>(base.gameObject);
        this.GetCam();
    }

    public void Start()
    {
        // Attached again in Start in case something re-parented the camera after Awake.
        this.GetCam();
    }

    private void GetCam()
    {
        Transform transform = CameraManager.GetSingleton().transform;
        transform.parent = base.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void OnDestroy()
    {
        this.DecoupleCamera();
    }

    public void DecoupleCamera()
    {
        // Checks the parent first, so destroying this object does not detach a camera that another
        // object has taken over.
        if (CameraManager.GetSingleton().transform.parent == base.transform)
        {
            CameraManager.GetSingleton().transform.parent = null;
        }
    }
}
