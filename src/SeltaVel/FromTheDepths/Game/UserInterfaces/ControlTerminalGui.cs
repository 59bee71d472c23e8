/*
 * Lets the player pick a remote vehicle controller or their own construct, then view through one
 * of its wireless cameras and steer a turret that camera sits on. OnGui switches on a mode value:
 * choosing a controller moves to camera selection, the own-ship button lists the focused
 * construct's cameras, and returning resets both selections. Each late update places the player
 * camera at the selected camera and retakes the selected controller. Each update steers any turret
 * under the camera and smooths zoom input. Turret commands go straight to _RelayCommandsToVehicle
 * when disconnected, or are sent as an RPC when connected.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ftd.Avatar;
using UnityEngine;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.Networking;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Weapons;
using NetworkCommunication = SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class ControlTerminalGUI : ThrowAwayObjectGui<ControlTerminal>
    {
        /// <summary>
        /// Localisation file shared by all instances; each lookup passes an English fallback
        /// alongside its key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Control_ControlTerminalUI");
        /// <summary>
        /// Chooses which panel OnGui draws; it changes only in SelectController, SetOwnShip,
        /// ReturnToControllerSelect and OnDeactivateGui.
        /// </summary>
        enum enumMode
        {
            remoteControllerSelect,
            cameraSelect,
            ownShip
        }
        enumMode mode = enumMode.remoteControllerSelect;

        RemoteVehicleController selectedController = null;
        WirelessCamera _selectedCamera = null;
        /// <summary>
        /// Assigning a camera also updates the camera manager, so any non-null camera turns
        /// IsUsingTerminal on and assigning null turns it off.
        /// </summary>
        WirelessCamera selectedCamera 
        { get { return _selectedCamera; } set { _selectedCamera = value; CameraManager.GetSingleton().IsUsingTerminal = selectedCamera != null; } }

        Vector2 _scrollView;
        KeyDef _zoomIn = null, _zoomOut = null;

        /// <summary>
        /// One shared aim request, reused by the static relay method for both the turret turn and
        /// the weapon aiming; Setup refills it before each use.
        /// </summary>
        static WeaponStatusReturn _wsr = new WeaponStatusReturn();

        public override void SetGuiSettings()
        {
            GuiSettings.QGui = true;
            GuiSettings.DisplayNavBar = true;
        }

        /// <summary>
        /// Resets to controller selection and clears both selections whenever the GUI closes, so
        /// reopening starts from scratch; going through the camera setter also clears
        /// IsUsingTerminal.
        /// </summary>
        public override void OnDeactivateGui()
        {
            this.mode = enumMode.remoteControllerSelect;
            this.selectedCamera = null;
            this.selectedController = null;

            if (_focus != null)
            {
                _focus = null;
            }

            // The orbit camera is released only when a client interface exists.
            var _int = ClientInterface.GetInterface();
            if (_int != null)
                ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
        }

        /// <summary>
        /// Levels out only small rolls. The blend factor is 0 up to degToDamp degrees of roll and
        /// rises over the next 40 degrees to 1, where the original rotation is kept. With degToDamp
        /// 10, a 30 degree roll gives (30-10)/40 = 0.5, halfway between level and rolled. A 5
        /// degree roll gives a clamped 0, fully levelled, and a 60 degree roll gives 1, left
        /// untouched.
        /// </summary>
        Quaternion DampOutSomeRoll( Quaternion rIn, float degToDamp)
        {
            // A stabilisation level of zero skips the roll work entirely.
            if (degToDamp == 0) 
                return rIn;

            // The roll inherent in the object
            float objectsRoll = Mathf.Abs(Angles.FixRot180To180(rIn.eulerAngles.z));

            // Remove roll
            Quaternion removedRoll = Angles.RemoveRoll(rIn);

            float slerpRange = 40;

            float factor = Mathf.Clamp01((objectsRoll - degToDamp) / slerpRange);

            return Quaternion.Slerp(removedRoll, rIn, factor);
        }

        /// <summary>
        /// Repeats the camera placement and the controller takeover on every late update while the
        /// GUI is active, rather than once at selection time.
        /// </summary>
        public override void LateUpdateWhenActive()
        {
            if (selectedCamera != null && selectedCamera.IsAlive)
            {
                // Half a unit ahead of the camera block along its forward direction.
                Vector3 position = selectedCamera.GameWorldPosition + selectedCamera.GameWorldForwards * 0.5f;
                Quaternion camPosition = selectedCamera.GameWorldRotation;

                // Damp roll out
                camPosition = DampOutSomeRoll(camPosition, selectedCamera.Data.StabilisationLevel);

                I_All_cInterface ii = ClientInterface.GetInterface();
                if (ii != null)
                {
                    ii.Get_I_world_cCameraControl().StartAndMaintainStrategicView();

                    Transform playerCam = ii.Get_I_All_Movement().GetCamTransform();

                    playerCam.position = position;
                    playerCam.rotation = camPosition;
                }
                    

                // Field of view scales inversely with zoom: a zoom level of 2 gives a factor of
                // 0.5.
                ProfileManager.Instance.GetModule<MViewAndControl>().SetFovFactor(1 / selectedCamera.Data.ZoomLevel);
            }

            if (selectedController != null && selectedController.IsAlive)
            {
                // We keep taking control
                I_All_cInterface ii = ClientInterface.GetInterface();
                if (ii != null)
                {
                    ii.Get_I_world_cControl().TryToTakeOverThisController(selectedController);
                }
            }

        }

        /// <summary>
        /// Turret steering runs only when the selected camera sits on a turret subconstruct; a
        /// camera anywhere else only gets zoom handling.
        /// </summary>
        public override void UpdateWhenActive(ITimeStep t)
        {
            if (selectedCamera != null && selectedCamera.IsAlive)
            {
                // Control the turret
                if (selectedCamera.IsOnSubConstructable)
                {
                    if (selectedCamera.GetSubConstruct().GetSubConstructableType() == enumSubConstructableTypes.Turret)
                        this.TurretControl(selectedCamera.GetSubConstruct().ActiveBlock as ConstructableWeapon);
                }

                // Key Zoom
                this.ControlCameraZoom();
            }
        }

        public override void OnGui()
        {

            // Key definitions are fetched on the first draw and kept; ControlCameraZoom reads them
            // during updates.
            if (_zoomIn == null)
            {
                FtdKeyMap ftdKeyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
                _zoomIn = ftdKeyMap.GetKeyDef(KeyInputsFtd.ZoomIn);
                _zoomOut = ftdKeyMap.GetKeyDef(KeyInputsFtd.ZoomOut);
            }

            if (_focus == null || (_focus != null && !_focus.IsAlive))
            {
                // Our block has died, we spit you out to menu
                DeactivateGui(GuiDeactivateType.closed);
            }

            // Panels are drawn only while GUIs are globally shown, and the crosshair is drawn with
            // them.
            if (GuiDisplayBase.displayGUIs)
            {
                if (mode == enumMode.remoteControllerSelect)
                    this.ControllerSelectGUI();
                else
                if (mode == enumMode.cameraSelect)
                    this.CameraSelectGUI();
                else
                if (mode == enumMode.ownShip)
                    this.OwnShipGUI();

                HUD.DrawCrosshair();
            }
        }

        /// <summary>
        /// Fixed 300 by 300 panel at x 350, y 10, shared by all three modes.
        /// </summary>
        public Rect GetPanelRect()
        {
            return new Rect(350, 10, 300, 300);
        }
        public void CameraSelectGUI()
        {
            // Remote control destroyed while controlling, we cannot stand to revert back mid shot, especially on screens that might no longer exist!
            if (selectedController == null || !selectedController.IsAlive)
            {
                ReturnToControllerSelect();
                return;
            }

            GUILayout.BeginArea(GetPanelRect());

            GUILayout.BeginVertical(_locFile.Get("Area_SelectCamera", "Select Camera"), GUI.skin.window);
            _scrollView = GUILayout.BeginScrollView(_scrollView);

            // Lists the cameras on the selected controller's main construct.
            this.SelectFromList(selectedController.MainConstruct.iBlockTypeStorage.WirelessCameraStore.Blocks);

            if (GUILayout.Button(_locFile.Get("Button_ControllerSelect", "Return to controller Select")))
                ReturnToControllerSelect();

            if (GUILayout.Button(_locFile.Get("Button_Exit", "Exit (Q)"), "buttonred"))
            {
                DeactivateGui(GuiDeactivateType.closed);
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws one selectable entry per camera and highlights the current one. Clicking an entry
        /// selects that camera but keeps the current mode, so the list stays on screen while
        /// viewing through it.
        /// </summary>
        void SelectFromList(List<WirelessCamera> list)
        {
            foreach (WirelessCamera cam in list)
            {
                bool active = cam == this.selectedCamera;

                if (MapEditorGuiCommon.ObjectForSelection(cam.IdSet.Name, new ToolTip(_locFile.Format("Tip_SelectName", "Select {0}", cam.IdSet.Name), 200f), active))
                {
                    this.SelectCamera(cam);
                }
            }

            // Informational
            if (this.selectedCamera != null && this.selectedCamera.IsOnSubConstructable && this.selectedCamera.SubConstruct.GetSubConstructableType() == enumSubConstructableTypes.Turret)
                GUILayout.Box(_locFile.Get("Box_Controls", "Turret can be turned with left click or WASD. Weapons on turret aimed with mouse and fired with right click. Scroll wheel to zoom."));
            else
                GUILayout.Box(_locFile.Get("Box_ScrollWheel", "Scroll wheel to zoom camera. Select a camera on a turret for turret control"));
        }

        public void OwnShipGUI()
        {
            GUILayout.BeginArea(GetPanelRect());

            GUILayout.BeginVertical(_locFile.Get("Area_OwnshipCameras", "Ownship Cameras"), GUI.skin.window);
            _scrollView = GUILayout.BeginScrollView(_scrollView);

            // Same list as camera selection, but taken from the terminal's own construct, so no
            // controller needs to be selected here.
            this.SelectFromList(_focus.MainConstruct.iBlockTypeStorage.WirelessCameraStore.Blocks);

            if (GUILayout.Button(_locFile.Get("Button_ControllerSelect2", "Return to controller Select")))
                ReturnToControllerSelect();

            if (GUILayout.Button(_locFile.Get("Button_Exit2", "Exit (Q)"), "buttonred"))
            {
                DeactivateGui(GuiDeactivateType.closed);
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();
        }


        public void ControllerSelectGUI()
        {
            GUILayout.BeginArea(GetPanelRect());

            GUILayout.BeginVertical(_locFile.Get("Area_SelectRemoteController", "Select Remote Controller"), GUI.skin.window);
            _scrollView = GUILayout.BeginScrollView(_scrollView);

            // ToList copies the controller collection, so the loop iterates over a snapshot.
            foreach (RemoteVehicleController controller in Objects.Instance.RemoteVehicleControllers.Objects.ToList())
            {
                bool active = controller == this.selectedCamera;

                if (MapEditorGuiCommon.ObjectForSelection(controller.MainConstruct.GetForce().Name, new ToolTip(_locFile.Format("Tip_SelectForceName", "Select {0}", controller.MainConstruct.GetForce().Name), 200f), active))
                {
                    this.SelectController(controller);
                }
            }



            if (GUILayout.Button(_locFile.Get("Button_ViewOwnCameras", "View Own cameras")))
                this.SetOwnShip();

            if (GUILayout.Button(_locFile.Get("Button_Exit2", "Exit (Q)"), "buttonred"))
            {
                DeactivateGui(GuiDeactivateType.closed);
            }


            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndArea();


        }

        /// <summary>
        /// Clearing the aim direction makes the next key steer start from the turret's current
        /// facing rather than from an older direction.
        /// </summary>
        public void SelectController(RemoteVehicleController controller)
        {
            this.selectedController = controller;
            this.mode = enumMode.cameraSelect;
            this._turretAimDirection = Vector3.zero;
        }

        /// <summary>
        /// The mode stays as it is. Strategic view starts at once here and is then maintained by
        /// each late update.
        /// </summary>
        public void SelectCamera(WirelessCamera camera)
        {
            this.selectedCamera = camera;
            ClientInterface.GetInterface().Get_I_world_cCameraControl().StartAndMaintainStrategicView();
            _turretAimDirection = Vector3.zero;
        }

        public void SetOwnShip()
        {
            this.mode = enumMode.ownShip;
        }

        /// <summary>
        /// Clearing selectedCamera through its setter turns IsUsingTerminal off, then the
        /// previously logged camera state is restored.
        /// </summary>
        public void ReturnToControllerSelect()
        {
            this.selectedCamera = null;
            this.selectedController = null;
            this.mode = enumMode.remoteControllerSelect;
            ClientInterface.GetInterface().Get_I_world_cCameraControl().ReturnToPreviousLoggedCameraState();
        }

        /// <summary>
        /// Reads the mouse and movement keys, folds them into _turretAimDirection, then sends the
        /// turn direction, the mouse aim direction and the fire flag for the turret block.
        /// </summary>
        public void TurretControl(ConstructableWeapon turretBlock)
        {
            if (turretBlock == null)
                return;

            // Firing. Right button is fire
            bool fire = false;
            // Checks whether the button is held, so fire is requested on every update while it
            // stays down.
            if (Input.GetMouseButton(1))
                fire = true;

            // Aiming. Left button is take direction movement as the source
            if (Input.GetMouseButtonDown(0))
            {
                Ray mouseRay = CameraManager.GetSingleton().GetMousePointingRay();
                _turretAimDirection = mouseRay.direction;
            }

            var ftdKeyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            Vector3 trajectoryDir = ftdKeyMap.GetMovemementDirection();

            if (trajectoryDir != Vector3.zero)
            {
                // Zero means no direction has been chosen yet, so steering starts from the
                // turret's current forwards.
                if (_turretAimDirection == Vector3.zero)
                {
                    _turretAimDirection = turretBlock.GameWorldForwards;
                }

                // Scale back based on zoom
                trajectoryDir /= this.selectedCamera.Data.ZoomLevel.Us;

                // Yaws by x degrees and pitches by -z degrees relative to the current aim. At zoom
                // level 4, a movement component of 1 on x turns the aim by 0.25 degrees per
                // update.
                this._turretAimDirection = Quaternion.LookRotation(_turretAimDirection) * Quaternion.Euler(-trajectoryDir.z, trajectoryDir.x, 0) * Vector3.forward;
            }

            // Mouse point
            Ray mouseAimRay = CameraManager.GetSingleton().GetMousePointingRay();

            // When disconnected, commands apply directly to the local construct. When connected,
            // they go out as an RPC that carries the subconstruct and the block's local position.
            if (Core.Net.IsDisconnected)
            {
                _RelayCommandsToVehicle((AllConstruct)turretBlock.SubConstruct, turretBlock.LocalPosition, this._turretAimDirection, mouseAimRay.direction, fire);
            }
            else
            {
                Coms.AddRpc(new RpcRequest((n) => NetworkCommunication.ClientOutgoingRpcs.RelayWirelessCommands(n, turretBlock.SubConstruct, turretBlock.LocalPosition, this._turretAimDirection, mouseAimRay.direction, fire)));
            }
        }

        /// <summary>
        /// Finds the turret block again from its local position, so callers only pass the construct
        /// and a position. Firing is skipped on network clients. A non-zero turn direction turns
        /// the turret itself. Every weapon on the subconstruct is then aimed along aimingDirection.
        /// </summary>
        public static void _RelayCommandsToVehicle(AllConstruct C, Core.Types.Vector3i LP, Vector3 turretTurnDirection, Vector3 aimingDirection, bool fire)
        {
            ConstructableWeapon turretBlock = (ConstructableWeapon) C.AllBasicsRestricted.GetAliveBlockViaLocalPosition(LP);

            if (fire && Network.peerType != NetworkPeerType.Client)
            {
                FiredMunitionReturn fmr = new FiredMunitionReturn();
                // The munition return carries the main construct's gunner reward into the shot.
                fmr.Setup(0, turretBlock.MainConstruct.GunnerReward);
                turretBlock.Fire(fmr, false);
                
            }

            if (turretTurnDirection != Vector3.zero)
            {
                _wsr.Setup(enumAimType.direction, turretTurnDirection, Vector3.zero, 0);
                _wsr.JustTheTopLevel = true;
                turretBlock.CheckDirection(_wsr);
            }

            // Sync aiming
            _wsr.Setup(enumAimType.direction, aimingDirection, Vector3.zero, 0);
            ((IAllConstructBlock)turretBlock.SubConstruct).WeaponryRestricted.Weapons.ForEach(t=>t.CheckDirection(_wsr));

            // Time out independent control
            turretBlock.TimeWhenIndependentlyControlled.Now();
        }

        /// <summary>
        /// Smooths zoom input over several updates. Each update, MSW moves 10% of the way toward
        /// the raw input, and zoom is multiplied by 1 - MSW times the time scale. Holding zoom-in
        /// gives f = -0.1, so after the first update MSW is -0.01 and zoom grows by 1%. While the
        /// game is paused, timeScale is 0 and zoom stays put.
        /// </summary>
        private void ControlCameraZoom()
        {
            float f = 0;

            // Scroll and keys are ignored while the mouse is over an active GUI element; f stays
            // 0, so MSW decays toward zero.
            if (GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.callGuiActive)
            {
                // Negated so a positive wheel reading gives a negative f, which raises the zoom
                // level.
                f = -Input.GetAxis("Mouse ScrollWheel");

                // Zoom keys count only when the wheel gave nothing on this update.
                if (0 == f)
                {
                    if (_zoomIn.IsKey(KeyInputEventType.KeyPress, ModifierAllows.CtrlAllowsAny))
                        f = -0.1f;
                    else if (_zoomOut.IsKey(KeyInputEventType.KeyPress, ModifierAllows.CtrlAllowsAny))
                        f = 0.1f;
                }
            }
               

            MSW = Mathf.Lerp(MSW, f, 0.1f);

            // Zoom level
            selectedCamera.Data.ZoomLevel.Us *= (1f - MSW * Time.timeScale);
        }

        /// <summary>
        /// Zero marks that no aim direction has been chosen; SelectController and SelectCamera
        /// reset it to this value.
        /// </summary>
        Vector3 _turretAimDirection = Vector3.zero;
        /// <summary>
        /// Smoothed zoom input carried from one update to the next.
        /// </summary>
        float MSW;


    }
}
