/*
 * Drives a free-flying spectator camera: each physics step it pushes the object's Rigidbody from
 * the player's movement keys, snaps the camera container and its children back onto this
 * transform, and, when followAction is set, circles a randomly chosen construct for a few seconds
 * before picking another. The camera rig is built through CameraManager on Awake and rebuilt
 * whenever the AfterPriorBeforeAwake event fires. MakeOrbit and StopOrbit swap the mouse-look
 * components for a MouseOrbit, and while orbiting the follow behaviour stays idle. The live
 * instance is published through Singleton.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Cameras;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ftd.Terrain;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using UnityEngine;

public class DemoCamera : MonoBehaviour
{
    /// <summary>
    /// Holder that CameraManager creates under this transform; its children are the camera objects,
    /// and FixedUpdate does nothing until it has at least one child.
    /// </summary>
    private Transform _cameraContainer;
    /// <summary>
    /// Multiplier on the push force applied in PlayerControlOfCameraRigidbody.
    /// </summary>
    public float speedMod = 1f;

    public static DemoCamera Singleton { get; private set; }
    public bool SmoothCamera { get; set; } = true;
    public MouseLook MouseLookY { get; set; } = null;
    /// <summary>
    /// When true, FixedUpdate hands positioning to FollowAction every step.
    /// </summary>
    public bool followAction = false;
    private bool _orbiting = false;

    /// <summary>
    /// Construct being filmed now and the one from the previous follow period; comparing them
    /// decides how fast the viewing angle drifts.
    /// </summary>
    private IMainConstruct CToFollow = null;
    private IMainConstruct CTPrevious = null;
    /// <summary>
    /// Follow-period state: start time and length in seconds, distance from the construct, and
    /// viewing angles in degrees with drift rates in degrees per second.
    /// </summary>
    private float followStartTime = 0;
    private float followTimeLimit = 0;
    private float followDistance = 0;
    private float followAzimuth = 0;
    private float followElevation = 0;
    private float followAzimuthChangeRate = 0;
    private float followElevationChangeRate = 0;
    /// <summary>
    /// Largest dimension of the followed construct, used as the base of the follow distance.
    /// </summary>
    private float CTDimension = 0;

    public void Awake()
    {
        Singleton = this;
        // Build the rig now and again on each AfterPriorBeforeAwake event, so the camera is
        // re-parented under this object after the event.
        SceneChangedGrabCamera();
        GameEvents.AfterPriorBeforeAwake.RegWithEvent(SceneChangedGrabCamera);
    }

    public MouseOrbit MakeOrbit()
    {
        if (_cameraContainer != null)
        {
            // Both mouse-look components are disabled so the orbit component alone controls
            // rotation.
            _cameraContainer.GetComponent<MouseLook>().enabled = false;
        }
        GetComponent<MouseLook>().enabled = false;

        var orbit = gameObject.EnsureComponent<MouseOrbit>();
        // While this flag is set FollowAction returns at once, until StopOrbit clears it.
        _orbiting = true;
        return orbit;
    }

    public void StopOrbit()
    {
        var orbit = GetComponent<MouseOrbit>();
        if (orbit != null)
        {
            Destroy(orbit);
        }

        // Re-enables both mouse-look components that MakeOrbit disabled.
        if (_cameraContainer != null)
        {
            _cameraContainer.GetComponent<MouseLook>().enabled = true;
        }
        GetComponent<MouseLook>().enabled = true;

        _orbiting = false;
    }

    public void PositionCamera(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
        // Re-zeroes the container and camera children so they land exactly on the new pose.
        TidyUpChildren();
    }

    private void SceneChangedGrabCamera()
    {
        // Existing children are cleared first so a rebuilt rig does not stack on top of an old
        // one.
        transform.DestroyChildren();
        _cameraContainer = CameraManager.GetSingleton().MakeContainerAndPutyourselfInIt(transform);
        MouseLookY = _cameraContainer.gameObject.AddComponent<MouseLook>();
        // The container's MouseLook handles only the MouseY axis, with rotationY starting at 1.
        MouseLookY.axes = global::SeltaVel.Core.Enumerations.enumRotationAxes.MouseY;
        MouseLookY.rotationY = 1f;
    }

    public void OnDestroy()
    {
        AdvLogger.LogError("DemoCamera.OnDestroy() is not expected to be called, ever.");
        // If the CameraManager object sits two levels below this transform it is detached, so
        // destroying this object does not destroy it along with its parents.
        if (CameraManager.GetSingleton().transform.parent.parent == transform)
        {
            CameraManager.GetSingleton().transform.parent = null;
        }
    }

    public void FixedUpdate()
    {
        if (_cameraContainer != null && _cameraContainer.childCount > 0)
        {
            // No movement or follow updates while the lobby menu is open; a missing lobby or UI
            // counts as not open.
            if (SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.TheLobby.LastLobby?.Ui?.MenuActive ?? false)
            {
                return;
            }

            PlayerControlOfCameraRigidbody();
            TidyUpChildren();

            // FollowAction runs only when followAction is set; when it is off, or FollowAction
            // reports it did not place the camera, the rotation is flattened to yaw only.
            if (!followAction || !FollowAction())
            {
                transform.SetRotationYawOnly();
            }
        }
    }

    private void TidyUpChildren()
    {
        if (_cameraContainer != null)
        {
            // Zeroing the local pose every step keeps the camera fixed to this transform whatever
            // else moved it.
            _cameraContainer.localRotation = Quaternion.identity;
            _cameraContainer.localPosition = Vector3.zero;

            // Iterating a Transform visits only its direct children; deeper descendants keep their
            // local pose.
            foreach (var child in _cameraContainer)
            {
                (child as Transform).localRotation = Quaternion.identity;
                (child as Transform).localPosition = Vector3.zero;
            }
        }
    }

    public void PlayerControlOfCameraRigidbody()
    {
        if (SmoothCamera)
        {
            var km = ProfileManager.Instance.GetModule<FtdKeyMap>();
            Vector3 movementDir = km.GetMovemementDirection();
            bool shiftHeld = km.IsKey(KeyInputsFtd.PARITCLE_SIZE, KeyInputEventType.Held);
            // Example: speedMod 1 with the key held gives 0.5 × 1 × 4 = 2 per unit of input; with
            // the key released it gives 0.5.
            float speed = .5f * speedMod * (shiftHeld ? 4 : 1);
            movementDir *= speed;

            // Rotating by transform.rotation turns camera-local input into world space, so forward
            // input pushes along the camera's facing.
            transform.GetComponent<Rigidbody>().AddForce(transform.rotation * movementDir);
        }
    }

    public void CustomBattleModeUpdate(ITimeStep dt)
    {
        var km = ProfileManager.Instance.GetModule<FtdKeyMap>();
        Vector3 movementDir = km.GetMovemementDirection();
        bool shiftHeld = km.IsKey(KeyInputsFtd.PARITCLE_SIZE, KeyInputEventType.Held);
        // Unlike the Rigidbody path, this moves the position directly, oriented by the MouseLookY
        // container, with four times the step while the key is held.
        transform.position += MouseLookY.transform.rotation * movementDir * (shiftHeld ? 4f : 1f);
    }

    public bool FollowAction()
    {
        // Returns true only when it placed the camera this call.
        bool ret = false;
        if (_orbiting)
        {
            return false;
        }

        // A construct that no longer exists or is being scrapped is dropped so that a new one is
        // picked below.
        if (CToFollow != null && !CToFollow.Exists)
        {
            CToFollow = null;
        }

        if (CToFollow != null && CToFollow.IsScrapping)
        {
            CToFollow = null;
        }

        if (CToFollow == null)
        {
            CToFollow = StaticConstructablesManager.GetRandomConstructable();
            // One retry when the first pick is null or not in the normal state; the second pick is
            // kept whatever its state.
            if (CToFollow == null || CToFollow.State != enumConstructableState.normal)
            {
                CToFollow = StaticConstructablesManager.GetRandomConstructable();
            }
            if (CToFollow != null)
            {
                CTDimension = CToFollow.AllBasicsRestricted.GetActualMaxDimension();
            }
            else
            {
                // With no construct, CTDimension is set to 35 so the distance range below is still
                // defined.
                CTDimension = 35f;
            }
            // Example: a construct 20 across gives a distance between 21 and 30, which keeps the
            // camera outside its bulk.
            followDistance = UnityEngine.Random.Range(CTDimension + 1f, CTDimension + 10f);
            followAzimuth = UnityEngine.Random.Range(0f, 360f);
            followElevation = UnityEngine.Random.Range(-40f, 40f);
            // Picking the same construct again, including null twice, gives drift rates ten times
            // larger: ±40°/s azimuth and ±10°/s elevation instead of ±4 and ±1.
            if (CToFollow == CTPrevious)
            {
                followAzimuthChangeRate = UnityEngine.Random.Range(-40f, 40f);
                followElevationChangeRate = UnityEngine.Random.Range(-10f, 10f);
            }
            else
            {
                followAzimuthChangeRate = UnityEngine.Random.Range(-4f, 4f);
                followElevationChangeRate = UnityEngine.Random.Range(-1f, 1f);
            }
            followStartTime = Time.time;
            // Each follow period lasts a random 8 to 15 seconds counted from followStartTime.
            followTimeLimit = UnityEngine.Random.Range(8f, 15f);
        }

        // The camera is moved only while some GUI is showing and the guide UI is not.
        if (CToFollow != null && CToFollow.Exists && GuiDisplayer.GetSingleton().IsAnyGUIShowing() && !GuiDisplayer.GetSingleton().IsTypeShowing(typeof(GuideUi)))
        {
            followAzimuth += followAzimuthChangeRate * Time.deltaTime;
            followElevation += followElevationChangeRate * Time.deltaTime;
            Quaternion rotation = Quaternion.Euler(followElevation, followAzimuth, 0);
            // The offset is the construct's forward vector rotated by the drifting angles, so the
            // viewpoint turns with the construct's heading.
            Vector3 displ = (rotation * CToFollow.myTransform.forward) * followDistance;
            Vector3 newPosition = CToFollow.myTransform.position + displ;
            // The target point is kept at least 5 above zero height and at least 5 above the
            // terrain beneath it.
            newPosition.y = Mathf.Max(newPosition.y, 5);
            newPosition.y = Mathf.Max(newPosition.y, StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(newPosition) + 5);
            // Lerp by 0.2 closes a fifth of the remaining gap each call, so a camera 10 units away
            // ends 8 away; the rotation likewise turns 10% toward the construct and then has its
            // roll removed.
            transform.position = Vector3.Lerp(transform.position, newPosition, 0.2f);
            Vector3 camPos = transform.position;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(CToFollow.myTransform.position - camPos, Vector3.up), 0.1f);
            transform.rotation = Angles.RemoveRoll(transform.rotation);

            ret = true;
        }

        // When the period expires the construct is remembered as CTPrevious and cleared, so the
        // next call picks a new one.
        if (Time.time - followStartTime > followTimeLimit)
        {
            CTPrevious = CToFollow;
            CToFollow = null;
        }

        return ret;
    }
}
