/*
 * Drives the avatar's view camera through first-person, detached, unparented, fixed-shoulder and
 * position-orbit states. It does this by moving and re-parenting one camera container, Cam. The
 * owner injects the movement, HUD and build interfaces and calls SetupRoot and SetupHead before
 * the first late update, because almost every path reads Cam, _head or those interfaces. Start
 * hooks RunLateUpdate and RunFixedUpdate into the game events: the late update dispatches on
 * CameraState each frame, and the fixed update eases a free camera toward an external focus point.
 * LogLastState and ReturnToPreviousLoggedCameraState share one snapshot, so the orbit, build and
 * strategic views can put back the view that was active before them.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Cameras;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    /// <summary>
    /// Each mode-setting method changes CameraState, Cam's parent, the two MouseLook components and
    /// _avatarPartVisibility together, so the avatar's model always matches the view it is seen
    /// from.
    /// </summary>
    public class cCameraControl : MonoBehaviour, 
        I_cMovement_cCameraControl, 
        I_cInput_cCameraControl, 
        I_cBuild_cCameraControl, 
        I_cControl_cCameraControl, 
        I_world_cCameraControl
    {
        // Internal APIs
        private I_cCameraControl_cMovement iMovement;
        /// <summary>
        /// Receives the camera state at the end of every RunLateUpdate, so it has to be set before
        /// the first late update runs.
        /// </summary>
        private I_cMovement_HUD iHUD;
        /// <summary>
        /// Reports whether build mode is inactive; that answer gates orbiting, drops the
        /// free-camera speed to 0.5 and supplies the build marker transform to orbit around.
        /// </summary>
        private I_All_cBuild iBuild;

        public void Set_I_cCameraControl_cMovement(I_cCameraControl_cMovement instance)
        {
            iMovement = instance;
        }

        public void Set_I_cMovement_HUD(I_cMovement_HUD instance)
        {
            iHUD = instance;
        }

        public void Set_I_All_cBuild(I_All_cBuild instance)
        {
            iBuild = instance;
        }

        // Public APIs
        public enumCameraState CameraState
        {
            get { return _cameraState; }
            private set
            {
                _cameraState = value;
            }
        }

        /// <summary>
        /// Replaces the default visibility helper and syncs it to the current state at once, so
        /// parts are shown or hidden correctly before any later mode change.
        /// </summary>
        public void SetAvatarPartVisibility(AvatarPartVisibility instance)
        {
            _avatarPartVisibility = instance;

            _avatarPartVisibility.SetState(CameraState);
        }
        
        /// <summary>
        /// Most recently fired projectile, recorded by SetProjectileFired;
        /// ChangeProjectileFollowMode orbits around it and clears it again when the orbit is left.
        /// </summary>
        public IProjectileFollow _projectileThatCanBeFollowed;

        private enumCameraState _cameraState = enumCameraState.firstPerson;

        public Transform Cam { get; private set; }

        /// <summary>
        /// _head carries the yaw MouseLook and is Cam's usual parent; _root is read only by
        /// FixOutsideCamera to measure the shoulder offset.
        /// </summary>
        private Transform _head, _root;
        private MouseLook _mouseLookX, _mouseLookY;
        /// <summary>
        /// Eye position inside the head, restored by InternaliseCamera and re-applied every frame
        /// in first person.
        /// </summary>
        private Vector3 _cameraHeadLocalPosition;
        private AvatarPartVisibility _avatarPartVisibility = new AvatarPartVisibility();
        private OrbitingCamera _orbitingCamera;

        /// <summary>
        /// Holds a single snapshot: each LogLastState overwrites it, and restoring reads it without
        /// clearing it.
        /// </summary>
        CamState _previousCameraState;


        /// <summary>
        /// Loaded in Start; read and written for FocusCameraDistance while an external focus zooms.
        /// </summary>
        MViewAndControl _options;

        public void SetupRoot(Transform T)
        {
            _root = T;
        }
        
        public void SetupHead(Transform T, Vector3 localCameraPosition)
        {
            _head = T;
            _cameraHeadLocalPosition = localCameraPosition;
            
            // The camera manager builds a container under the head and Cam is that container, so
            // positioning Cam carries the camera held inside it.
            Cam = CameraManager.GetSingleton().MakeContainerAndPutyourselfInIt(_head);
            
            Cam.localPosition = _cameraHeadLocalPosition;
            // Yaw goes on the head and pitch on Cam, so turning the head carries the camera round
            // while pitch stays local to the camera.
            _mouseLookX = _head.gameObject.AddComponent<MouseLook>();
            _mouseLookY = Cam.gameObject.AddComponent<MouseLook>();
            _mouseLookX.axes = enumRotationAxes.MouseX;
            _mouseLookY.axes = enumRotationAxes.MouseY;

            _orbitingCamera = new OrbitingCamera {Cam = Cam};
        }

        public void OnDestroy()
        {
            // Detaches the camera manager's object before Cam is destroyed below, so Unity's
            // destruction of children does not take it along.
            if (CameraManager.GetSingleton() != null)
            {
                if (CameraManager.GetSingleton().transform.parent == Cam)
                {
                    CameraManager.GetSingleton().transform.parent = null;
                }
            }

            if (Cam != null)
            {
                // A Cam still under the head goes with the avatar hierarchy; only an unparented
                // Cam has to be destroyed here.
                if (Cam.parent == null)
                {
                    AdvLogger.LogInfo("Destroying Cam (container of the camera) as it is external to the hierarchy- fine.");
                    Destroy(Cam.gameObject);
                }
            }

            GameEvents.LateUpdate.UnregWithEvent(RunLateUpdate);
            GameEvents.FixedUpdateEvent.UnregWithEvent(RunFixedUpdate);
        }

        KeyDef _zoomIn, _zoomOut;

        public void Start()
        {
            // These registrations are what make the late and fixed updates run at all; OnDestroy
            // removes them again.
            GameEvents.LateUpdate.RegWithEvent(RunLateUpdate, false);
            GameEvents.FixedUpdateEvent.RegWithEvent(RunFixedUpdate);

            _options = ProfileManager.Instance.GetModule<MViewAndControl>();
            
            FtdKeyMap Map = ProfileManager.Instance.GetModule<FtdKeyMap>();
            
            // The zoom keys are read only while an external focus is active, so Start must run
            // before IEFocusExternalCameraOnThis.
            _zoomIn = Map.GetKeyDef(KeyInputsFtd.BuildCameraZoomIn);
            _zoomOut = Map.GetKeyDef(KeyInputsFtd.BuildCameraZoomOut);
        }

        public enumCameraState GetCameraState()
        {
            return CameraState;
        }
        
        public void SetProjectileFired(IProjectileFollow P) {
            _projectileThatCanBeFollowed = P;
        }

        public void RunFixedUpdate(ITimeStep dt)
        {
            // Easing toward the focus normally runs on the fixed step; RunLateUpdate repeats it
            // only while time scale is zero.
            if (_externalCameraFocusSettings != null)
            {
                IEFocusExternalCameraOnThis();
            }
        }


        /// <summary>
        /// The desired distance is the shoulder range set by FixOutsideCamera; the actual distance
        /// shrinks when geometry blocks the view and then eases back toward it.
        /// </summary>
        private float fixedThirdPersonCameraDesiredDistance = 10f;
        private float fixedThirdPersonCameraActualDistance = 10f;
        
        Vector3 DLP; // distance local position
        
        
        /// <summary>
        /// Gap kept between the camera and an obstruction, also subtracted from the measured
        /// distance when the shoulder view is set up.
        /// </summary>
        private float offsetFromWall = 0.25f;
        
        /// <summary>
        /// Last known projectile position, kept so the orbit still has a target once the projectile
        /// is inactive or gone.
        /// </summary>
        public Vector3 _lastProjectilePosition = Vector3.zero;
        
        public void RunLateUpdate()
        {
            // If the game is paused then we need to run the FixedUpdate based camera management
            if (Time.timeScale == 0f)
            {
                if (_externalCameraFocusSettings != null)
                {
                    IEFocusExternalCameraOnThis();
                }
            }



            if (CameraState == enumCameraState.detached || CameraState == enumCameraState.unparented)
            {
                PlayerControlOfCamera();
            }
            else if (CameraState == enumCameraState.positionOrbit)
            {
                // While the guide UI is showing, the second OrbitCamera flag is forced true;
                // OrbitCamera returning false ends the orbit and restores the logged view.
                if (GuiDisplayer.GetSingleton().IsTypeShowing(typeof (GuideUi)))
                {
                    if (!_orbitingCamera.OrbitCamera(Constants.Get.UserInput.MouseLookEnabled, true))
                    {
                        ReturnToPreviousLoggedCameraState();
                    }
                }
                else if (!_orbitingCamera.OrbitCamera(Constants.Get.UserInput.MouseLookEnabled,
                    Constants.Get.UserInput.MouseLookEnabled || !Constants.Get.UserInput.UiOpen && StaticOptionsManager.ShowMouseCursor)) {
                    ReturnToPreviousLoggedCameraState();
                }
            }
            else if (CameraState == enumCameraState.fixedOutside)
            {
                FixedThirdPersonCamera();
            }
            else
            {
                // First person, and any state not handled above, pins the camera to the eye
                // position every frame.
                Cam.localPosition = _cameraHeadLocalPosition;
            }
            
            // The projectile tooltip is forced only while following in orbit, with an active
            // projectile, non-empty content and no UI open, at fractional position 0.55, 0.55.
            if (CameraState == enumCameraState.positionOrbit && _followingProjectile)
            {
                if (_projectileThatCanBeFollowed != null && _projectileThatCanBeFollowed.IsActive)
                {
                    IToolTip TTP = _projectileThatCanBeFollowed.GetInfo();
                    TTP.FractionalPositionOverride = new Vector2(0.55f, 0.55f);
                    
                    if (TTP.HasContent)
                    {
                        if (GuiDisplayer.GetSingleton().NotInUi)
                        {
                            TipDisplayer.Instance.ForceTip(TTP, "projectileTip", true);
                        }
                    }
                }
            }
            
            iHUD.SetCameraState(CameraState);
        }

        /// <summary>
        /// Places the shoulder camera a set distance behind a pivot offset from the head, pulling
        /// in when a linecast hits geometry.
        /// </summary>
        private void FixedThirdPersonCamera()
        {
            // Actual distance is never allowed above desired going into the frame.
            fixedThirdPersonCameraActualDistance = Mathf.Min(fixedThirdPersonCameraActualDistance, fixedThirdPersonCameraDesiredDistance);
            
            Vector3 C;

            // The offset is scaled by actual/desired, so the sideways offset shrinks as a wall
            // pulls the camera in; actual 5 with desired 10 halves it. The result is then taken
            // from head space to world space.
            Vector3 horizontalDLP  = DLP * (fixedThirdPersonCameraActualDistance / fixedThirdPersonCameraDesiredDistance);
            horizontalDLP = _head.TransformPoint(horizontalDLP);
            
            C = horizontalDLP;
            Vector3 linecastOrigin = horizontalDLP;
                
            
            // The probe runs backwards from the pivot, opposite the camera's view, for the actual
            // distance plus the 0.25 wall gap.
            Vector3 linecastTarget = C - Cam.rotation * Vector3.forward * (fixedThirdPersonCameraActualDistance + offsetFromWall);

            RaycastHit hit;
            bool freeTrack = true;
            
            if (UnityEngine.Physics.Linecast(linecastOrigin, linecastTarget, out hit, (int)LayerMasks.noShieldNoAvatarNoSmoke))
            {
                // Example: desired 10, hit 6 units behind the pivot, gives actual 5.75.
                fixedThirdPersonCameraActualDistance = Vector3.Distance(linecastOrigin, hit.point) - offsetFromWall;
                        
                // We need to track up to it
                        
                freeTrack = false;
            }

            // Continuing the example: at deltaTime 0.02 the lerp factor is 0.01, so 5.75 becomes
            // 5.7925 this frame. An unblocked camera already at the desired distance skips this
            // step.
            if (!freeTrack || fixedThirdPersonCameraActualDistance < fixedThirdPersonCameraDesiredDistance)
            {
                fixedThirdPersonCameraActualDistance = Mathf.Lerp(fixedThirdPersonCameraActualDistance, fixedThirdPersonCameraDesiredDistance, Time.deltaTime * 0.5f);
            }
            
            // The final position is the pivot moved back along the view by the actual distance,
            // without the wall gap.
            linecastTarget = C - Cam.rotation * Vector3.forward * fixedThirdPersonCameraActualDistance;
            
            Cam.position = linecastTarget;
        }
        
        /// <summary>
        /// Acts as a toggle: while orbiting, it drops the projectile and returns to the logged
        /// view; otherwise it starts orbiting an active projectile.
        /// </summary>
        public void ChangeProjectileFollowMode()
        {
            if (CameraState == enumCameraState.positionOrbit)
            {
                _projectileThatCanBeFollowed = null;
                ReturnToPreviousLoggedCameraState();
                _followingProjectile = false;
            }
            else
            {
                if (_projectileThatCanBeFollowed != null)
                {
                    if (_projectileThatCanBeFollowed.IsActive)
                    {
                        _lastProjectilePosition = _projectileThatCanBeFollowed.Position;
                        _followingProjectile = true;
                        // The closure refreshes the stored position while the projectile lives and
                        // keeps returning the last one after it dies. SetOrbitCamera itself
                        // returns without orbiting while build mode is active.
                        SetOrbitCamera(new PositionReturnPosition(() =>
                        {
                            if (_projectileThatCanBeFollowed != null)
                            {
                                if (_projectileThatCanBeFollowed.IsActive)
                                {
                                    _lastProjectilePosition = _projectileThatCanBeFollowed.Position;
                                    return _lastProjectilePosition;
                                }
                            }
                            return _lastProjectilePosition;
                        }));
                    }
                }
            }
        }

        public void ChangeCameraMode()
        {
            // Cycling the mode always ends projectile following.
            _followingProjectile = false;
            
            CameraState = CycleMode(CameraState);

            ResetCameraAsPerCurrentMode();
        }

        private void ResetCameraAsPerCurrentMode()
        {
            if (CameraState == enumCameraState.firstPerson)
            {
                InternaliseCamera();
            }
            else if (CameraState == enumCameraState.detached)
            {
                ExternaliseCamera();
            }
            else if (CameraState == enumCameraState.unparented)
            {
                UnparentCamera();
            }
            else if (CameraState == enumCameraState.fixedOutside)
            {
                FixOutsideCamera();
            }
            else if (CameraState == enumCameraState.positionOrbit)
            {
                InternaliseCamera();
            }

            _avatarPartVisibility.SetState(CameraState);
        }
        
        /// <summary>
        /// Works out the next manual view mode. With third person enabled, firstPerson goes to
        /// detached, and detached goes to fixedOutside only when shoulder cam is allowed. Every
        /// other case goes to firstPerson; for example, detached without shoulder cam, or
        /// unparented, returns to firstPerson.
        /// </summary>
        public static enumCameraState CycleMode(enumCameraState state)
        {
            // A local of graphics options, distinct from the _options field.
            var _options = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();

            if (InstanceSpecification.i.Header.CommonSettings.AccessToThirdPersonView == AccessToThirdPersonView.Enabled)
            {
                if (state == enumCameraState.firstPerson)
                {
                    state = enumCameraState.detached;
                }
                else if (state == enumCameraState.detached && _options.AllowShoulderCam)
                {
                    state = enumCameraState.fixedOutside;
                }
                else
                {
                    state = enumCameraState.firstPerson;
                }
            }
            else
            {
                state = enumCameraState.firstPerson;
            }
            

            return state;
        }

        /// <summary>
        /// Returns true only on the call that switches to unparented; it logs the current view
        /// first, so it can be restored, and drops any external focus.
        /// </summary>
        public bool StartAndMaintainStrategicView()
        {
            if (CameraState != enumCameraState.unparented)
            {
                LogLastState();
                UnparentCamera();
                CancelExternalCameraFocus();
                return true;
            }

            return false;
        }
        public bool DetachCameraCompletely()
        {
            // Refuses and returns false when the instance disables third-person view.
            if (InstanceSpecification.i.Header.CommonSettings.AccessToThirdPersonView == AccessToThirdPersonView.Enabled)
            {
                return StartAndMaintainStrategicView();
            }

            return false;
        }        

        public void RotateCameraY(float n)
        {
            // Yaws about the world up axis, whereas RotateCameraX pitches about the camera's own
            // right axis.
            Cam.RotateAround(Vector3.up, n);
        }

        public void RotateCameraX(float n)
        {
            Cam.RotateAround(Cam.right, n);
        }

        /// <summary>
        /// A 90-degree pitch looks straight down; the altitude is set absolutely while the two
        /// shifts are added to x and z. PlayerControlOfCamera recognises this exact rotation.
        /// </summary>
        public void MaintainTopDownView(float altitude, float topBottomShift, float leftRightShift)
        {
            Cam.rotation = Quaternion.Euler(90f, 0, 0);
            Cam.position = new Vector3(Cam.position.x + leftRightShift, altitude,
                Cam.position.z + topBottomShift);
        }

        public void TurnToFace(Vector3 gp)
        {
            Quaternion Q = Quaternion.LookRotation((gp - Cam.position).normalized, Vector3.up);
            // Slerps a fraction of 4 times deltaTime per call, so repeated calls converge on the
            // target rather than snapping to it.
            Cam.rotation = Quaternion.Slerp(Cam.rotation, Q, 4 * Time.deltaTime);
        }
        
        public void ExternaliseCamera()
        {
            CameraState = enumCameraState.detached;
            Cam.parent = _head;
            // Head yaw from the mouse is off and the pitch component stays enabled with axis None,
            // so the mouse no longer turns the view.
            _mouseLookX.enabled = false;
            _mouseLookY.enabled = true;
            _mouseLookY.axes = enumRotationAxes.None;
            // Fixed offset to the right of, above and behind the head, in head space.
            Cam.localPosition = new Vector3(1, 0.3f, -1.5f);
            _avatarPartVisibility.SetState(CameraState);
        }

        public void UnparentCamera()
        {
            // Going through ExternaliseCamera first leaves the MouseLook components in the
            // detached setup before Cam leaves the head.
            if (CameraState != enumCameraState.detached)
            {
                ExternaliseCamera();
            }

            Cam.parent = null;
            CameraState = enumCameraState.unparented;
            Cam.SetRotationWithoutRoll();
            _avatarPartVisibility.SetState(CameraState);
        }

        public void InternaliseCamera()
        {
            CameraState = enumCameraState.firstPerson;
            Cam.parent = _head;
            Cam.localPosition = _cameraHeadLocalPosition;
            Cam.localRotation = Quaternion.identity;
            _mouseLookY.enabled = true;
            _mouseLookX.enabled = true;
            _mouseLookY.axes = enumRotationAxes.MouseY;
            _avatarPartVisibility.SetState(CameraState);
        }

        /// <summary>
        /// Turns the current external camera pose into the shoulder view, measuring the distance
        /// and offset that FixedThirdPersonCamera keeps.
        /// </summary>
        public void FixOutsideCamera()
        {
            CameraState = enumCameraState.fixedOutside;
            Cam.parent = _head;
            _mouseLookX.enabled = true;
            _mouseLookY.enabled = true;

					// Cam is a child of the head, so its world pose is saved here and written back
					// after the head turns, leaving the camera where it was.
					Vector3 CamP = Cam.position;
					Quaternion CamR = Cam.rotation;
            
            if (!iMovement.IsInChair())
            {
								// Outside a chair, the head takes the camera's yaw, with pitch and
								// roll zeroed.
								_head.rotation = Quaternion.LookRotation( Cam.forward , Vector3.up );            
								_head.eulerAngles = new Vector3( 0 , _head.eulerAngles.y , 0 );
            }
            
            // Move the camera so that when the head changes orientation the 
            // camera will stay whereever it is put
            Cam.position = CamP;
            Cam.rotation = CamR;

            _mouseLookY.axes = enumRotationAxes.MouseY;
            _avatarPartVisibility.SetState(CameraState);
            
            float dist = Vector3.Distance(Cam.position, _head.position);
            // Example: a camera 1.8 from the head gives max(1.55, 1) = 1.55 for both distances;
            // anything within 1.25 is raised to 1.
            fixedThirdPersonCameraDesiredDistance = Mathf.Max(dist - offsetFromWall, 1f);
            fixedThirdPersonCameraActualDistance = Mathf.Max(dist - offsetFromWall, 1f);
            // Offset measured in root space with z zeroed, so only the sideways and vertical
            // offset is stored; the backward distance comes from the camera's view each frame.
            DLP = _root.InverseTransformPoint(Cam.position) - _root.InverseTransformPoint(_head.position);
            DLP.z = 0f;       
        }

        /// <summary>
        /// Flies the detached or unparented camera from movement input, keeping it above the
        /// terrain.
        /// </summary>
        public void PlayerControlOfCamera()
        {
            var _options = ProfileManager.Instance.GetModule<MViewAndControl>();
            var Map = ProfileManager.Instance.GetModule<FtdKeyMap>();
            
            if (WorldMap.Instance.MenuActive)
            {
                return;
            }
            // Any movement input drops an external focus, so the player takes control back.
            if (iMovement.GetDirection(false) != Vector3.zero)
            {
                CancelExternalCameraFocus();
            }

            // Clearance above the terrain: 3 normally and 5 while boosting.
            float MinHeight = 3;

            float Speed = _options.ExternalCameraSpeed;

            if (!iBuild.IsInactive())
            {
                Speed = 0.5f;
            }
            else if (Map.IsKey(KeyInputsFtd.CameraBoost, KeyInputEventType.Held, ModifierAllows.None))
            {
                Speed = _options.BoostCameraSpeed;
                MinHeight = 5f;
            }

            Vector3 P = Cam.position;

            float h = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(P);

            // The camera is lifted to terrain height plus clearance before the move is applied; it
            // is never pushed down.
            P = new Vector3(P.x, Mathf.Max(h + MinHeight, P.y), P.z);

            float dist = (P - _head.position).magnitude;

            // Step scale grows with distance from the head: 3 gives 0.3, while 0.5 and 50 clamp to
            // 0.1 and 0.5.
            float jumpMulti = Mathf.Clamp(dist / 10, 0.1f, 0.5f);

            // Any rotation other than exactly straight down counts as free flight; the top-down
            // view moves in world axes at 8 times the step instead.
            if (Cam.rotation.eulerAngles != new Vector3(90,0,0))
            {
                Cam.position = P + Cam.rotation * iMovement.GetDirection(false) * jumpMulti*Speed;
                // Jump takes precedence over down when both are held.
                if (iMovement.GetJump(false))
                {
                    Cam.position += Cam.up * jumpMulti*Speed;
                    CancelExternalCameraFocus();
                }
                else if (iMovement.GetDown(false))
                {
                    Cam.position -= Cam.up * jumpMulti * Speed;
                    CancelExternalCameraFocus();
                }
            }
            else
            {
                Cam.position = P + iMovement.GetDirection(false) * jumpMulti*Speed*8f;
            }
        }
        
        private bool _followingProjectile;

        /// <summary>
        /// Public and assignable directly, which bypasses the validity check in
        /// FocusExternalCameraOnThis.
        /// </summary>
        public FocusCameraSettings _externalCameraFocusSettings;

        public void CancelExternalCameraFocus()
        {
            _externalCameraFocusSettings = null;
        }

        public void FocusExternalCameraOnThis(FocusCameraSettings settings)
        {
            // Invalid settings are ignored and any focus already set stays in place.
            if (settings.PositionOfFocus.Valid)
            {
                _externalCameraFocusSettings = settings;
            }
        }

        /// <summary>
        /// Eases the free camera toward a point in front of its view and applies zoom input; it
        /// cancels itself when the focus is missing or invalid, or when the camera is not detached
        /// or unparented.
        /// </summary>
        private void IEFocusExternalCameraOnThis()
        {
            if (_externalCameraFocusSettings?.PositionOfFocus == null)
            {
                CancelExternalCameraFocus();
                return;
            }

            if (!_externalCameraFocusSettings.PositionOfFocus.Valid)
            {
                CancelExternalCameraFocus();
                return;
            }

            if (CameraState != enumCameraState.detached && CameraState != enumCameraState.unparented)
            {
                CancelExternalCameraFocus();
                return;
            }

            Vector3 OPP = _externalCameraFocusSettings.PositionOfFocus.Position;
            Vector3 forward = Cam.forward;
            // The target stands back from the focus along the current view direction by the
            // settings' distance, so the camera keeps its rotation and slides.
            Vector3 TD = OPP - forward * _externalCameraFocusSettings.Distance;

            float lerpSpeed = _externalCameraFocusSettings.LerpSpeed;
            // LerpSpeed is a fraction per call, so convergence depends on how often this runs.
            Cam.position = Vector3.Lerp(Cam.position, TD, lerpSpeed);

            float val = UnityEngine.Input.GetAxis("Mouse ScrollWheel");

            if (_zoomIn.IsKey(KeyInputEventType.Held, ModifierAllows.AllowShift) || val > 0f)
            {
                // Shift quadruples each step. Zooming in from 10 gives 9.9 then 9.702 without
                // Shift, or 9.6 then 8.832 with it, clamped to 1..1000.
                var n = OptionsListener.ShiftHeld ? 4 : 1;
                _options.FocusCameraDistance -= 0.1f * n;
                _options.FocusCameraDistance *= 1 - 0.02f * n;

                _options.FocusCameraDistance = Clamping.Clamp(_options.FocusCameraDistance, 1, 1000);
            }

            if (_zoomOut.IsKey(KeyInputEventType.Held, ModifierAllows.AllowShift) || val < 0f)
            {
                var n = OptionsListener.ShiftHeld ? 4 : 1;
                _options.FocusCameraDistance += 0.1f * n;
                _options.FocusCameraDistance *= 1 + 0.02f*n;

                _options.FocusCameraDistance = Clamping.Clamp(_options.FocusCameraDistance, 1, 1000);
            }
        }

        /// <summary>
        /// Simple build mode uses the unparented free camera; otherwise building orbits the build
        /// marker, and leaving returns through OrbitCameraNoLongerNeeded.
        /// </summary>
        public void SetBuildMode(bool b, bool updateOrRevertCamera)
        {
            bool useSimple =  ProfileManager.Instance.GetModule<MBuild_Ftd>().SimpleBuildMode;
            
            if (!useSimple)
            {
                if (b)
                {
                    SetOrbitCameraBuildMode(new PositionReturnTransform(iBuild.GetBuildMarkerTransform()),
                        iBuild.GetBuildMarkerTransform());
                }
                else
                {
                    OrbitCameraNoLongerNeeded(true);
                }
            }
            else
            {
                if (b)
                {
                    // Re-entering while already unparented does not log again, so the view from
                    // before building is kept.
                    if (CameraState != enumCameraState.unparented)
                    {
                        LogLastState();
                        UnparentCamera();
                    }
                }
                else
                {
                    ReturnToPreviousLoggedCameraState();
                }
            }
        }
        
        public void ControlModeChanged()
        {
            bool useSimple =  ProfileManager.Instance.GetModule<MBuild_Ftd>().SimpleBuildMode;
            
            if (!useSimple)
            {
                SetOrbitCameraBuildMode(new PositionReturnTransform(iBuild.GetBuildMarkerTransform()),
                    iBuild.GetBuildMarkerTransform());
            }
            else
            {
                // UnparentCamera may pass through ExternaliseCamera, which sets a local offset, so
                // the world position is saved and restored around it.
                Vector3 P = Cam.position;
                
                UnparentCamera();
                
                Cam.position = P;
            }
        }

        public void OrbitCameraNoLongerNeeded(bool leaveBuildMode = false)
        {
            // While build mode is active, only a call that is leaving build mode may end the
            // orbit.
            if (!iBuild.IsInactive())
            {
                if (!leaveBuildMode)
                {
                    return;
                }
            }

            if (CameraState == enumCameraState.positionOrbit)
            {
                ReturnToPreviousLoggedCameraState();
            }
        }

        private bool CanIOrbit()
        {
            return iBuild.IsInactive();
        }
        
        public float GetBuildOrbitDistance()
        {
            return _orbitingCamera.orbitDistance;
        }

        /// <summary>
        /// Unlike SetOrbitCamera, this does not check CanIOrbit, and it also sets the orbit
        /// transform and virtual-parent flag on the orbiting camera.
        /// </summary>
        public void SetOrbitCameraBuildMode(IPositionReturn fnP, Transform orbit)
        {
            // The state is logged before switching to orbit, unless already orbiting, so leaving
            // build mode can restore the view that came before it.
            if (CameraState != enumCameraState.positionOrbit)
            {
                LogLastState();
            }
            _orbitingCamera.SetOrbitCamera(fnP);
            _orbitingCamera.orbitTransform = orbit;
            _orbitingCamera.SetOrbitCameraVirtualParent(true);
            OrbitCommon();
        }
        
        /// <summary>
        /// Logs the state on every call and does nothing while build mode is active.
        /// </summary>
        public void SetOrbitCamera(IPositionReturn fnP)
        {
            if (!CanIOrbit()) return;
            
            LogLastState();
            _orbitingCamera.SetOrbitCamera(fnP);
            OrbitCommon();
        }

        private void OrbitCommon()
        {
            CameraState = enumCameraState.positionOrbit;
            _avatarPartVisibility.SetState(CameraState);
            // With Cam unparented and both MouseLook components off, the orbiting camera alone
            // drives the view.
            Cam.parent = null;
            _mouseLookX.enabled = false;
            _mouseLookY.enabled = false;
        }

        public void LogLastState()
        {
            // Records both local and world pose, since the restored state may be parented or not.
            _previousCameraState = new CamState(CameraState, Cam.localPosition, Cam.position, Cam.localRotation,
                Cam.rotation);

            // Only the shoulder view needs its offset and distance, because FixOutsideCamera would
            // otherwise recompute them from wherever the camera is on return.
            if (CameraState == enumCameraState.fixedOutside)
            {
                _previousCameraState.SetFixedOutsideParameters(DLP, fixedThirdPersonCameraDesiredDistance);
            }
        }

        public void ReturnToPreviousLoggedCameraState()
        {
            if (_previousCameraState != null)
            {
                CameraState = _previousCameraState.GetTheLastState();
                ResetCameraAsPerCurrentMode();
                // The mode's setup runs first and the snapshot is applied after it. For
                // fixedOutside, the stored offset and distance are then written over the values
                // that FixOutsideCamera has just recomputed.
                _previousCameraState.Reset(Cam, _head);
                
                if (CameraState == enumCameraState.fixedOutside)
                {
                    DLP = _previousCameraState.DLP;
                    fixedThirdPersonCameraDesiredDistance = _previousCameraState.desiredFixedOutsideDistance;
                    fixedThirdPersonCameraActualDistance = _previousCameraState.desiredFixedOutsideDistance;
                }
            }
            else
            {
                // Without a snapshot, the fallback is first person.
                InternaliseCamera();
            }
        }
    }
}
