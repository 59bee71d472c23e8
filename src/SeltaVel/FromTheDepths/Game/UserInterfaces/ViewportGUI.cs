/*
 * Provides the camera behaviour shared by viewport GUIs. On activation it saves the camera state
 * and switches to a strategic view, and on deactivation it may restore that state. `HandleCamera`
 * turns border-drawer shifts into rotation, or into panning when the top-down view is locked.
 * `MiddleMouseDragging` pins a sea-level point under the cursor and drags the camera around it.
 * `ScrollingAltitudeUpAndDown` smooths wheel or key input into the static `MSW`, which either
 * changes the shared `TopDownViewAltitude` (handing over to the world map above a threshold) or
 * raises the free camera and tilts it. `MSW` and `TopDownViewAltitude` are static, so they persist
 * across instances and activations.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using System.Linq;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.ScriptableObjects;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public abstract class ViewportGUI : GuiAbstractBase
    {
        private SO_Viewport __s;
        /// <summary>
        /// Loads the viewport settings on first access and reuses the cached result afterwards.
        /// </summary>
        private SO_Viewport _s => __s ?? (__s = LazyLoader.Viewport.Get());

        public MViewAndControl Options { get; }
        /// <summary>
        /// Supplies the `XCamShift`, `YCamShift` and `SomeChange` values read by `HandleCamera`,
        /// and is drawn by `DisplayViewpointMovement`.
        /// </summary>
        private BoarderDrawer _boarderDrawer = new BoarderDrawer();

        public KeyCode orderButton = KeyCode.Mouse0;

        protected FrameOrderDrawer _orderDrawer = null;

        /// <summary>
        /// Smoothed scroll value shared by all viewport instances. It is reset to zero on
        /// deactivation and on the switch to the world map.
        /// </summary>
        public static float MSW = 0f;

        /// <summary>
        /// Static, so the top-down altitude survives between activations. The scroll handler keeps
        /// it at 50 or above.
        /// </summary>
        public static float TopDownViewAltitude = 300;

        /// <summary>
        /// Evaluated once when the type initialises: a sensible maximum of 1500 gives 1700, while
        /// 3000 gives the 2300 cap.
        /// </summary>
        public static float TransitionToMapAboveThisAltitude = Mathf.Min(2300, WorldSpecification.i.BoardLayout.SensibleMaximumAltitude + 200);

        protected ViewportGUI()
        {
            Options = ProfileManager.Instance.GetModule<MViewAndControl>();
        }

        public override void OnActivateGui()
        {
            I_All_cInterface iallCInterface = ClientInterface.GetInterface();
            if (iallCInterface != null)
            {
                // The state is logged before the strategic view starts, so `OnDeactivateGui` has
                // something to return to. This is skipped only when the top-down view is locked at
                // or above the map threshold.
                if (!Options.TopDownViewLocked || TopDownViewAltitude < TransitionToMapAboveThisAltitude)
                {
                    iallCInterface.Get_I_world_cCameraControl().LogLastState();
                    iallCInterface.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
                }
            }
        }

        public override void SetGuiSettings()
        {
            base.GuiSettings.DisallowMouseControl = true;
            base.GuiSettings.Use1280by800 = false;
        }

        public void HandleCamera()
        {
            I_All_cInterface iallCInterface = ClientInterface.GetInterface();
            if (iallCInterface != null)
            {
                iallCInterface.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
                if (!Options.TopDownViewLocked)
                {
                    // In free mode, the horizontal shift turns the camera about Y and the vertical
                    // shift pitches it at half that rate, both scaled by the fixed time step.
                    iallCInterface.Get_I_world_cCameraControl().RotateCameraY(_boarderDrawer.XCamShift * GameSpeedManager.StartingFixedDeltaTime);
                    iallCInterface.Get_I_world_cCameraControl().RotateCameraX(_boarderDrawer.YCamShift * GameSpeedManager.StartingFixedDeltaTime / 2f);
                }
                else
                {
                    // Top-down panning scales with altitude and the vertical shift is negated. A
                    // shift of 1 with a step of 0.02 pans 6 units at altitude 300 but 12 at 600.
                    iallCInterface.Get_I_world_cCameraControl().MaintainTopDownView(TopDownViewAltitude, -_boarderDrawer.YCamShift * GameSpeedManager.StartingFixedDeltaTime * TopDownViewAltitude, _boarderDrawer.XCamShift * GameSpeedManager.StartingFixedDeltaTime * TopDownViewAltitude);
                    if (_boarderDrawer.SomeChange)
                    {
                        // Any border movement drops an external camera focus.
                        iallCInterface.Get_I_world_cCameraControl().CancelExternalCameraFocus();
                    }
                }
            }
        }

        public override void OnDeactivateGui()
        {
            // Clearing `MSW` stops leftover scroll momentum from moving the camera on the next
            // activation.
            MSW = 0f;
            if (Options.TopDownViewLocked)
            {
                // The logged state is restored only in locked top-down mode at or below the map
                // threshold. Free mode leaves the camera where it is.
                if (TopDownViewAltitude <= TransitionToMapAboveThisAltitude)
                {
                    I_All_cInterface iallCInterface = ClientInterface.GetInterface();
                    if (iallCInterface != null)
                    {
                        // The saved state is restored before the camera is detached.
                        iallCInterface.Get_I_world_cCameraControl().ReturnToPreviousLoggedCameraState();
                        iallCInterface.Get_I_world_cCameraControl().DetachCameraCompletely();
                    }
                }
            }
        }

        protected void DisplayViewpointMovement()
        {
            _boarderDrawer.Draw();
        }


        /// <summary>
        /// Intersects the mouse ray with the plane y = 0. Dividing the direction by |direction.y|
        /// gives one unit of vertical travel per step, and scaling by |origin.y| lands on the
        /// plane. For origin y 100 and direction (0.6, -0.8, 0) this gives an offset of (75, -100,
        /// 0). The result is zero when the ray is level, points away from the plane, or starts on
        /// it.
        /// </summary>
        public Vector3 CalculateMousePositionAtSeaLevel()
        {
            var ray = StaticPlayers.GetLocalCamera().ScreenPointToRay(Input.mousePosition);
            var result = Vector3.zero;
            if (ray.direction.y != 0)
            {
                var heightAboveSea = Mathf.Abs(ray.origin.y);
                var pointAtSeaLevel = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * heightAboveSea;
                if (ray.direction.y < 0 && ray.origin.y > 0)
                {
                    result = pointAtSeaLevel;
                }
                else if (ray.direction.y > 0 && ray.origin.y < 0)
                {
                    result = pointAtSeaLevel;
                }
            }

            return result;
        }


        /// <summary>
        /// `Vector3d.Zero` means no hook is held. `hookDistance` is the camera-to-hook distance
        /// captured with it.
        /// </summary>
        Vector3d _hookUniversalPosition = Vector3d.Zero;
        float hookDistance = 0;
        public void MiddleMouseDragging()
        {
            if (Input.GetKey(KeyCode.Mouse2))
            {
                // On the first held frame, the universal position of the sea point under the
                // cursor and its distance from the camera are recorded.
                if (_hookUniversalPosition == Vector3d.Zero)
                {
                    var ray = StaticPlayers.GetLocalCamera().ScreenPointToRay(Input.mousePosition);
                    var pointAtSeaLevel = CalculateMousePositionAtSeaLevel();
                    _hookUniversalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(pointAtSeaLevel);
                    hookDistance = (ray.origin - pointAtSeaLevel).magnitude;
                }
                else if (_hookUniversalPosition != Vector3d.Zero)
                {
                    var ray = StaticPlayers.GetLocalCamera().ScreenPointToRay(Input.mousePosition);
                    var iallCInterface = ClientInterface.GetInterface();
                    if (iallCInterface != null)
                    {
                        // Later frames project the current ray out to the hooked distance and ease
                        // the camera 10% of the way toward the hook minus that offset, so the
                        // hooked point drifts back under the cursor.
                        var direction = ray.direction * hookDistance;
                        var universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(direction);

                        iallCInterface.Get_I_All_Movement().GetCamTransform().position = Vector3.Lerp(iallCInterface.Get_I_All_Movement().GetCamTransform().position, (_hookUniversalPosition - universalPosition).ToSingle(), 0.1f);
                        iallCInterface.Get_I_world_cCameraControl().CancelExternalCameraFocus();
                    }
                }
            }
            else
            {
                // Releasing the button clears the hook, so the next press captures a new point.
                _hookUniversalPosition = Vector3d.Zero;
            }
        }

        public void ScrollingAltitudeUpAndDown()
        {
            // Scrolling over a GUI element is left to that element.
            if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.OverGui)
            {
                return;
            }
            var scrollingNumber = 0f;
            // While paused (`timeScale` 0) the raw axis value is used instead of `GetAxis`.
            if (Time.timeScale > 0)
            {
                scrollingNumber = Input.GetAxis("Mouse ScrollWheel");
            }
            else
            {
                scrollingNumber = Input.GetAxisRaw("Mouse ScrollWheel");
            }

            var keymap = ProfileManager.Instance.GetModule<FtdKeyMap>();


            var rate = keymap.GetAxis(KeyInputsFtd.ViewportAltitudeRateOfChangeOverride, KeyInputsFtd.ViewportAltitudeRateOfChangeOverrideNegative);

            // A held altitude-rate key replaces the wheel input with a fixed ±0.05.
            if (rate < 0)
            {
                scrollingNumber = -0.05f;
            }

            if (rate > 0)
            {
                scrollingNumber = 0.05f;
            }

            // `MSW` moves 10% toward the input on each call: from 0 with input 0.1 it becomes
            // 0.01, then 0.019.
            MSW = Mathf.Lerp(MSW, scrollingNumber, 0.1f);

            if (Options.TopDownViewLocked)
            {

                // Positive scroll lowers the view, and the step grows with the square root of
                // altitude. At 400 with `MSW` 0.01 and a step of 0.02 it drops 4.8 units.
                TopDownViewAltitude += -MSW * GameSpeedManager.StartingFixedDeltaTime * 1200 * Mathf.Sqrt(TopDownViewAltitude);

                // Nudge keys move 250 units per unit of time step, and Up wins if both are held.
                if (keymap.IsKey(KeyInputsFtd.ViewportNudgeUp, KeyInputEventType.IsHeld))
                {
                    TopDownViewAltitude += 250 * GameSpeedManager.StartingFixedDeltaTime;
                }
                else if (keymap.IsKey(KeyInputsFtd.ViewportNudgeDown, KeyInputEventType.IsHeld))
                {
                    TopDownViewAltitude -= 250 * GameSpeedManager.StartingFixedDeltaTime;
                }
                // With map access, crossing the threshold closes this GUI, opens the world map at
                // relative height 0.2 and zeroes both scroll smoothers. The clamp that follows
                // still pins the altitude at the threshold for the next activation.
                if (InstanceSpecification.i.Header.CommonSettings.AccessToMap == AccessToMap.Enabled)
                {
                    if (TopDownViewAltitude > TransitionToMapAboveThisAltitude)
                    {
                        var iallCamera = ClientInterface.GetInterface();
                        if (iallCamera != null)
                        {
                            iallCamera.Get_I_world_cCameraControl().CancelExternalCameraFocus();
                        }

                        DeactivateGui();
                        MapCameraControl.Instance.relativeHeight = 0.2f;
                        WorldMap.Instance.ActivateGui(GuiActivateType.Force);
                        MSW = 0;
                        MapCameraControl.MSW = 0;
                    }
                    TopDownViewAltitude = Mathf.Clamp(TopDownViewAltitude, 50, TransitionToMapAboveThisAltitude);
                }
                else
                {
                    // Without map access, the view may climb 1000 units past the threshold but no
                    // higher.
                    TopDownViewAltitude = Mathf.Clamp(TopDownViewAltitude, 50, TransitionToMapAboveThisAltitude + 1000);
                }
            }
            else
            {
                // Near-zero momentum leaves the free camera untouched.
                if (Mathf.Abs(MSW) < 0.001)
                {
                    return;
                }
                I_All_cInterface iallCInterface = ClientInterface.GetInterface();
                if (iallCInterface != null)
                {
                    Transform camera = iallCInterface.Get_I_All_Movement().GetCamTransform();
                    // The climb scales with the square root of height: at y 100, `MSW` 0.01 and a
                    // step of 0.02 it rises 0.8.
                    camera.position += new Vector3(0f, Mathf.Sqrt(Mathf.Abs(camera.position.y)) * MSW * GameSpeedManager.StartingFixedDeltaTime * 400f, 0f);
                    float max = Mathf.Min(camera.position.y, 500f);
                    // The target pitch is atan(min(y, 500) / 200) converted to degrees: 45° at y
                    // 200, and about 68.2° from y 500 upward.
                    float pitch = Mathf.Atan(max / 200f) * 57.29578f;
                    Vector3 eulerAngles = camera.eulerAngles;
                    Vector3 targetEulerAngles = eulerAngles;
                    targetEulerAngles.x = pitch;
                    Quaternion targetRotation = Quaternion.Euler(targetEulerAngles);
                    // The slerp fraction is proportional to |`MSW`|, so the tilt eases toward the
                    // target only while scroll momentum remains.
                    camera.rotation = Quaternion.Slerp(camera.rotation, targetRotation, Mathf.Abs(MSW) * GameSpeedManager.StartingFixedDeltaTime * 30f);
                }
            }
        }
    }
}
