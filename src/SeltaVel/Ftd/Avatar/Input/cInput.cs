/*
 * Reads the player's keyboard and mouse input and routes each recognised key either to one of the
 * injected avatar modules (movement, item, repair, control, interaction, build, camera, resource
 * storage) or to a singleton UI or manager. Every setter must have been called before RunUpdate or
 * RunFixedUpdate runs, because both use the stored module references without null checks, and
 * Awake must have loaded the key map and build settings. RunFixedUpdate resets the control module,
 * stores the keyboard intentions harvested for this step and, in build mode, sends build movement
 * and orientation. RunUpdate handles discrete presses: GUI toggles first, then jumping,
 * interaction, the build-mode toggle, firing and per-mode commands. Whether movement keys drive
 * the avatar or the build cursor depends on one repeated test: build mode is inactive, or simple
 * build mode is on and the QuickBuild key is not held.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Common.Controls;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.Guides;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Game;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Widgets;
using SeltaVel.Common.Chunks;
using SeltaVel.PlayerProfiles;
using SeltaVel.Modding;
using SeltaVel.GridCasts;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Special.ScrollingMessages;

namespace SeltaVel.Ftd.Avatar.Input
{
    using Input = UnityEngine.Input;


    /// <summary>
    /// Holds no input state of its own except the jump timestamp, the cached profile modules and a
    /// reusable grid caster. All real work is delegated to the module interfaces stored through the
    /// setters below.
    /// </summary>
    public class cInput :MonoBehaviour, I_c_cInput
    {
        /// <summary>
        /// Shared by every instance. Each message looks up its key in this file and falls back to
        /// the inline English text passed with it.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Avatar_Input");


        // Helper methods for getting other modules
        I_cInput_cMovement i_cInput_cMovement;
        I_cInput_cItem i_cInput_cItem;
        I_cInput_cRepair i_cInput_cRepair;
        I_cInput_cControl i_cInput_cControl;
        I_cInput_cInteract i_cInput_cInteract;
        I_cInput_cBuild i_cInput_cBuild;
        I_All_ConstructableSelector i_All_ConstructableSelector;
        SeltaVel.Ftd.Avatar.Movement.I_cInput_cCameraControl i_cInput_cCameraControl;
        SeltaVel.Ftd.Avatar.ResourceStorage.I_cInput_cResourceStorage i_cInput_cResourceStorage;

        // Required methods
        public void Set_I_cInput_cMovement(I_cInput_cMovement i_cInput_cMovement)       { this.i_cInput_cMovement = i_cInput_cMovement; }
        /// <summary>
        /// Each setter only stores the reference it is given and checks nothing, so a missing or
        /// null module surfaces later as an exception inside RunUpdate or RunFixedUpdate.
        /// </summary>
        public void Set_I_cInput_cItem(I_cInput_cItem i_cInput_cItem)                   { this.i_cInput_cItem = i_cInput_cItem; }
        public void Set_I_cInput_cRepair(I_cInput_cRepair i_cInput_cRepair)             { this.i_cInput_cRepair = i_cInput_cRepair; }
        public void Set_I_cInput_cControl(I_cInput_cControl i_cInput_cControl)                   { this.i_cInput_cControl = i_cInput_cControl; }
        public void Set_I_cInput_cInteract(I_cInput_cInteract i_cInput_cInteract)       { this.i_cInput_cInteract = i_cInput_cInteract; }
        public void Set_I_cInput_cBuild(I_cInput_cBuild i_cInput_cBuild)                { this.i_cInput_cBuild = i_cInput_cBuild; }
        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector)        { this.i_All_ConstructableSelector = i_All_ConstructableSelector; }
        public void Set_I_cInput_cCameraControl(SeltaVel.Ftd.Avatar.Movement.I_cInput_cCameraControl instance) { i_cInput_cCameraControl = instance; }
        public void Set_I_cInput_cResourceStorage(SeltaVel.Ftd.Avatar.ResourceStorage.I_cInput_cResourceStorage instance) { i_cInput_cResourceStorage = instance; } 

        /// <summary>
        /// Template module keymap for all inputs
        /// </summary>
        FtdKeyMap _keyMap;

        /// <summary>
        /// Build-mode profile settings. Its SimpleBuildMode flag is read on every update to decide
        /// whether movement keys go to the avatar while build mode is active.
        /// </summary>
        MBuild_Ftd _buildControls;

        /// <summary>
        /// Both profile modules are fetched once here and cached. Every later method reads them, so
        /// no update may run before Awake.
        /// </summary>
        public void Awake()
        {
            _keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            _buildControls = ProfileManager.Instance.GetModule<MBuild_Ftd>();
        }


        /// <summary>
        /// Where all key presses are dealt with
        /// </summary>
        public void RunFixedUpdate()
        {
            // The direction is sent before the control module is touched, so the movement module
            // has this step's input as early as possible.
            SetDirectionVectors();

            // The control module is reset each fixed step and then given the keyboard intentions
            // harvested for this step. Reversing the two calls would let Reset act on the fresh
            // value.
            ConstructableControlModule _ourControlModule = i_cInput_cControl.GetControlModule();
            _ourControlModule.Reset();

            _ourControlModule.PressedKeys = PlayerControls.HarvestIntensionsFromKeyboard();

            // Build-cursor movement and rotation are fed only while build mode is active. Outside
            // build mode the avatar gets its direction from SetDirectionVectors alone.
            if (i_cInput_cBuild.IsActive())
            {
                BuildModeCommandsFixedUpdate();
            }
        }

        /// <summary>
        /// Sends either the key-map movement direction or zero to the movement module. For example,
        /// with build mode active, simple build mode on and QuickBuild not held, the avatar still
        /// walks. Holding QuickBuild sends zero, so the avatar stands still while the build cursor
        /// takes the keys.
        /// </summary>
        void SetDirectionVectors()
        {
            Vector3 direction = Vector3.zero;
            if (i_cInput_cBuild.IsInactive() || (_buildControls.SimpleBuildMode && !_keyMap.IsKey(KeyInputsFtd.QuickBuild, KeyInputEventType.Held, ModifierAllows.None)))
            {
                direction = _keyMap.GetMovemementDirection();
                // Only horizontal movement comes from this vector. Vertical intent reaches the
                // movement module separately through SetJump and SetDown.
                direction.y = 0;
            }

            // Called on every pass, including with a zero vector, so the avatar stops once its
            // keys are released or build mode takes them over.
            i_cInput_cMovement.SetDirectionVector(direction);
        }

        /// <summary>
        /// Time.time, in seconds, of the last Jump press, used to detect a double tap. It starts at
        /// zero.
        /// </summary>
        float _lastJumpButtonDown;
        /// <summary>
        /// Where all key presses are dealt with
        /// </summary>
        public void RunUpdate()
        {
            // With Time.timeScale at zero Unity stops fixed-step updates. The direction is
            // therefore refreshed here so it does not go stale while it is only set from
            // RunFixedUpdate.
            if (Time.timeScale == 0f)
            {
                SetDirectionVectors();
            }

            // If a GUI toggle key opened something, the rest of this frame's input is skipped, so
            // the same key press cannot also trigger gameplay actions.
            if (GUIStarts())
            {
                return;
            }
            // While the build inventory is showing, WealthManagement closes it again. This runs
            // before the movement and command handling below.
            if (i_cInput_cBuild.IsActiveInventory())
            {
                if (_keyMap.IsKey(KeyInputsFtd.WealthManagement, KeyInputEventType.Pressed, ModifierAllows.Alt))
                {
                    i_cInput_cBuild.ToggleInventory();
                    GUISoundManager.GetSingleton().PlayBeep();
                }
            }

            // Same test as in SetDirectionVectors: jumping, descending and warp-chair cycling
            // belong to the avatar only when build mode does not own the keys.
            if (i_cInput_cBuild.IsInactive() || (_buildControls.SimpleBuildMode && !_keyMap.IsKey(KeyInputsFtd.QuickBuild, KeyInputEventType.Held, ModifierAllows.None)))
            {
                // JUMPING
                if (_keyMap.IsKey(KeyInputsFtd.Jump, KeyInputEventType.Pressed, ModifierAllows.None))
                {
                    // A second Jump press within 0.2 seconds counts as a double tap. For example,
                    // presses at 10.00 s and 10.15 s differ by 0.15 s, which triggers
                    // JumpDoubleTapped. The timestamp is updated on every press, so three quick
                    // presses give two double taps.
                    if ((Time.time - _lastJumpButtonDown) < 0.2f)
                    {
                        i_cInput_cMovement.JumpDoubleTapped();
                    }

                    _lastJumpButtonDown = Time.time;
                }

                // Held states are sent every frame, true or false, so releasing a key clears the
                // flag in the movement module.
                i_cInput_cMovement.SetJump(_keyMap.IsKey(KeyInputsFtd.Jump, KeyInputEventType.Held, ModifierAllows.None));
                i_cInput_cMovement.SetDown(_keyMap.IsKey(KeyInputsFtd.Descend, KeyInputEventType.Held, ModifierAllows.None));
                // Receives the two construct-cycling keys as backward and forward flags. In build
                // mode the same bindings, with the Alt modifier rule, cycle constructs instead.
                i_cInput_cMovement.SetWarpChair(_keyMap.IsKey(KeyInputsFtd.ConstructCycleBackwards, KeyInputEventType.Pressed, ModifierAllows.None), _keyMap.IsKey(KeyInputsFtd.ConstructCycleForwards, KeyInputEventType.Pressed, ModifierAllows.None));
            }

            // CONTROL panel
            if (!_keyMap.IsKey(KeyInputsFtd.QuickBuild, KeyInputEventType.Held, ModifierAllows.None))
            {
                // Interaction runs every frame, in both modes, except while QuickBuild is held.
                i_cInput_cInteract.Interact();
            }

            // BUILD MODE
            if (Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BuildModeRules == Planets.Instances.Headers.BuildModeRules.Enabled)
            {
                // Only reached when the instance header enables build mode. Otherwise the
                // build-mode key does nothing.
                if (_keyMap.IsKey(KeyInputsFtd.BuildMode, KeyInputEventType.Pressed, ModifierAllows.Shift))
                {
                    // Entering build mode needs the tutorial to allow building, but leaving it is
                    // always allowed, because the right side of the condition is true while build
                    // mode is not inactive.
                    if ((LearningMaterial.LearningHelp.TutorialSettings.AvailabilityOf.This(LearningMaterial.LearningHelp.Operation.Build)) || !i_cInput_cBuild.IsInactive())
                    {
                        i_cInput_cBuild.Toggle();
                        GUISoundManager.GetSingleton().PlayBeep();

                        // The state is read after Toggle, so the HUD gets mouse information from
                        // whichever module now owns the mouse: the build module when build mode
                        // has just switched on, or the item module when it has just switched off.
                        if (i_cInput_cBuild.IsActive())
                        {
                            i_cInput_cBuild.SendItemMouseInfoToHud();
                            HUD.HUD.ShowMouseNow = true;
                        }
                        else
                        {
                            i_cInput_cItem.SendItemMouseInfoToHud();
                            HUD.HUD.ShowMouseNow = true;
                        }
                    }
                    else
                    {
                        // Shown only when the tutorial blocks entering build mode.
                        InfoStore.Add(_locFile.Get("Info_BuildModeHas", "<color=red>Build mode has been disabled for this tutorial</color>", true));
                    }
                }
            }

            // Give resources
            if (_keyMap.IsKey(KeyInputsFtd.GiveResources, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Available in both modes and not blocked by an open UI, since it is checked
                // before the UiOpen test.
                i_cInput_cResourceStorage.CycleGive();
            }

            // PLAYER ACTIONS
            if (!Core.Constants.Get.UserInput.UiOpen)
            {
                // If not in build mode the player can do stuff
                if (!i_cInput_cBuild.IsActive())
                {
                    // Outside build mode, item use, repair, item slots, camera modes and weapon
                    // selection are handled.
                    NonBuildModePlayerActions();
                }
                // Otherwise, the player can only do special build mode stuff- excluding building
                else
                {
                    // Inside build mode, only the build-specific commands run. Block placement
                    // itself is not handled in this class.
                    BuildModeCommands();
                }

                // These are fine either way
                i_cInput_cControl.CeaseFire();

                // Normal firing is skipped when the current item has a secondary function and Fire
                // is bound to the same key as the right mouse button, so that right click drives
                // the item instead. The CeaseFire call just before this means firing only
                // continues while the key is held in the current frame.
                if (!(i_cInput_cItem.SecondaryFunctionAvailable() && _keyMap.GetKeyDef(KeyInputsFtd.Fire).Equals(_keyMap.GetKeyDef(KeyInputsFtd.BuildMouseButtonRight))))
                {
                    if (_keyMap.IsKey(KeyInputsFtd.Fire, KeyInputEventType.Held, ModifierAllows.None))
                    {
                        i_cInput_cControl.Fire();
                    }
                }
                // Legacy
                if (_keyMap.IsKey(KeyInputsFtd.BuildModeHotkeyGorgeyControlFire, KeyInputEventType.Held, ModifierAllows.None))
                {
                    // This binding fires whenever it is held, without the secondary-function check
                    // above.
                    i_cInput_cControl.Fire();
                }
            }

            // BUILD MODE selections
            if (!i_cInput_cBuild.IsInactive())
            {
                // Number keys go to the build module only in build mode. Outside build mode
                // NonBuildModePlayerActions sends them to the item module, so each press reaches
                // just one of the two.
                KeyPressesForItemSelection();
            }

            // The singleton is checked for null before IsInactive is called. The resource view can
            // therefore be toggled even when no build module exists.
            if (Build.cBuild.GetSingleton() == null || Build.cBuild.GetSingleton().IsInactive())
            {
                KeyDef resourceMode = _keyMap.GetKeyDef(KeyInputsFtd.ViewResourceSystem);
                if (resourceMode.IsKey(KeyInputEventType.Pressed, ModifierAllows.Alt))
                {
                    // The return value of ToggleResourceView chooses the message. Both messages
                    // take the key's display text as {0} and pass the same id to InfoStore.
                    if (ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ToggleResourceView())
                    {
                        InfoStore.Add(1532123, _locFile.Get("Info_SupplyGroupOptions", "Now viewing resource and supply group options (Press {0} to deactivate)", true), resourceMode.ToString());
                    }
                    else
                    {
                        InfoStore.Add(1532123, _locFile.Get("Info_SupplyGroupViewDisabled", "Resource and supply group view disabled (Press {0} to activate)", true), resourceMode.ToString());
                    }
                }
            }

            // The mouse cursor and the extended HUD.
            if (_keyMap.IsKey(KeyInputsFtd.StaticOptions, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Toggles the cursor. While the cursor is shown, NonBuildModePlayerActions sends
                // no mouse clicks to the held item.
                StaticOptionsManager.ShowMouseCursor = !StaticOptionsManager.ShowMouseCursor;
            }

            // Headlight toggle. This may not be the best place for this.
            if (_keyMap.IsKey(KeyInputsFtd.ToggleHeadTorch, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                var adv = ProfileManager.Instance.GetModule<MAdvGraphics>();
                // The head torch flag lives in the advanced graphics profile module, so this
                // toggle changes that module's setting.
                adv.EnableHeadTorch = !adv.EnableHeadTorch;
            }
        }

        /// <summary>
        /// Deals with activation of any GUI's that the player can access from their player character
        /// </summary>
        bool GUIStarts()
        {
            // The keys are tested in an else-if chain, so at most one GUI key is handled per
            // frame, and the earliest in the chain wins. Only branches that open something set the
            // result to true. Closing all UIs returns false, so the rest of RunUpdate still runs
            // that frame.
            bool GuiStarted = false;
            if (_keyMap.IsKey(KeyInputsFtd.ConstructableInfo, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Toggle
                if (!GuiDisplayer.GetSingleton().IsTypeShowingOrInStack(typeof(Ftd.Constructs.UI.ConstructableInfoUi)))
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    // Set before the nearby construct is looked up, so the frame's input is still
                    // skipped when no construct is close and nothing opens.
                    GuiStarted = true;

                    // Log
                    {
                        // May return null when no construct is selected. In that case nothing
                        // opens.
                        MainConstruct close = i_All_ConstructableSelector.Get_LookC_CloseC();
                        if (close != null)
                        {
                            // You may need to worry about the listing gui already being open and 
                            // trying to create a new one
                            new Ftd.Constructs.UI.ConstructableInfoUi(new Ftd.Constructs.UI.ConstructInfo(close)).ActivateGui();
                        }
                    }
                }
                else
                {
                    // I have another GUI open, toggle back
                    GUISoundManager.GetSingleton().PlayBeep();
                    // Closes every open UI, not only the construct info window.
                    GuiDisplayer.GetSingleton().CloseAllUis();
                }
            }
            else if (_keyMap.IsKey(KeyInputsFtd.CharacterSheet, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                new Ftd.Avatar.Skills.CharacterSheetUi(new Ftd.Avatar.Skills.CharacterSheet()).ActivateGuiToggle();
                GuiStarted = true;
            }
            else if (_keyMap.IsKey(KeyInputsFtd.AiMissionInformation, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                new FromTheDepths.Game.UserInterfaces.AiControlUi(new FromTheDepths.Game.UserInterfaces.AiControl()).ActivateGuiToggle();
                GuiStarted = true;
            }
            else if (_keyMap.IsKey(KeyInputsFtd.FleetControl, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // The fleet control GUI opens only outside build mode. In build mode the key is
                // consumed by this branch and nothing happens.
                if (i_cInput_cBuild.IsInactive())
                {
                    // Toggle GUI where you can see all fleets and issue commands
                    GUISoundManager.GetSingleton().PlayBeep();
                    FromTheDepths.Game.UserInterfaces.FleetControlGUI.Instance.ToggleGui();
                    GuiStarted = true;
                }
            }
            else if (_keyMap.IsKey(KeyInputsFtd.WorldMapMode, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Gated twice: the instance must grant map access, and build mode must be
                // inactive.
                if (Planets.Instances.InstanceSpecification.i.Header.CommonSettings.AccessToMap == Planets.Instances.Headers.AccessToMap.Enabled)
                {
                    if (i_cInput_cBuild.IsInactive())
                    {
                        GUISoundManager.GetSingleton().PlayBeep();
                        WorldMap.Instance.ToggleGui();
                        GuiStarted = true;
                    }
                }
            }
            else if (_keyMap.IsKey(KeyInputsFtd.SpawnEnemy, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // The instance header decides whether enemy spawning is offered in the current
                // mode.
                if (Modes.Designer.EnemySpawnUi.EnabledInThisMode(Planets.Instances.InstanceSpecification.i.Header))
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    GuiStarted = true;
                    new Modes.Designer.EnemySpawnUi(new Modes.Designer.EnemySpawn()).ActivateGuiToggle();
                }
            }
            else if (_keyMap.IsKey(KeyInputsFtd.ProfilingGui, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                // Opens a profiling console on the profile that is current at the moment of the
                // key press.
                new SeltaVel.Ui.Consoles.Examples.ProfilingUi(Profiling.Entry.CurrentProfile).ActivateGuiToggle();
                GuiStarted = true;
            }

            return GuiStarted;
        }
        
        /// <summary>
        /// SIMPLE commands when in shoot mode
        /// </summary>
        void NonBuildModePlayerActions()
        {
            // This is null when nothing is being interacted with, or when the target is not a
            // Block, so renaming below is skipped.
            Block InteractedBlock = i_cInput_cInteract.InteractWith as Block;

            // Rename current block
            if (_keyMap.IsKey(KeyInputsFtd.RenameCurrentConstruct, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                if (InteractedBlock != null)
                {
                    // The editor reads and writes the block's name through the two lambdas, so the
                    // name changes directly on the interacted block. CharacterCount caps the text
                    // at 30 characters.
                    var textBoxUi = new FromTheDepths.Game.UserInterfaces.TextEdit(InteractedBlock,
                        () => InteractedBlock.IdSet.Name.Us, 
                        (s) => InteractedBlock.IdSet.Name.Us = s);
                    textBoxUi.EditorName = _locFile.Format("String_EditorName", "'{0}' name", InteractedBlock.Name);
                    textBoxUi.CharacterCount = 30;
                    new FromTheDepths.Game.UserInterfaces.TextEditorUi(textBoxUi).ActivateGui(GuiActivateType.Standard);
                }
            }

            // Repair
            if (_keyMap.IsKey(KeyInputsFtd.Repair, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Repair is toggled on each press rather than active only while the key is held.
                i_cInput_cRepair.Toggle();
            }


            // Mouse buttons drive the held item only while the cursor is hidden. While it is
            // shown, clicks are left to the UI.
            if (!StaticOptionsManager.ShowMouseCursor)
            {
                // Press events are ignored while time is frozen. The held states below are still
                // reported, so a button release is not lost.
                if (Time.timeScale > 0.0f)
                {
                    if (_keyMap.IsKey(KeyInputsFtd.BuildMouseButtonLeft, KeyInputEventType.Pressed, ModifierAllows.None))
                    {
                        i_cInput_cItem.LeftClickDown();
                    }
                    if (_keyMap.IsKey(KeyInputsFtd.BuildMouseButtonRight, KeyInputEventType.Pressed, ModifierAllows.None))
                    {
                        i_cInput_cItem.RightClickDown();
                    }
                }

                if (_keyMap.IsKey(KeyInputsFtd.BuildMouseButtonLeft, KeyInputEventType.Held, ModifierAllows.None))
                {
                    // Sent every frame as true or false, so the item module sees the release in
                    // the frame the button goes up.
                    i_cInput_cItem.LeftClick(true);
                }
                else
                {
                    i_cInput_cItem.LeftClick(false);
                }

                if (_keyMap.IsKey(KeyInputsFtd.BuildMouseButtonRight, KeyInputEventType.Held, ModifierAllows.None))
                {
                    i_cInput_cItem.RightClick(true);
                }
                else
                {
                    i_cInput_cItem.RightClick(false);
                }
            }

            // Change item selection
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // The number row is read directly from Unity Input, bypassing the key map. Keys 1
                // to 9 select slots 0 to 8, and 0 selects slot 9.
                i_cInput_cItem.ChangeItemSlot(0);
  
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                i_cInput_cItem.ChangeItemSlot(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                i_cInput_cItem.ChangeItemSlot(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                i_cInput_cItem.ChangeItemSlot(3);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                i_cInput_cItem.ChangeItemSlot(4);
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                i_cInput_cItem.ChangeItemSlot(5);
            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                i_cInput_cItem.ChangeItemSlot(6);
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                i_cInput_cItem.ChangeItemSlot(7);
            }
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                i_cInput_cItem.ChangeItemSlot(8);
            }
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                i_cInput_cItem.ChangeItemSlot(9);
            }

            // Camera modes
            if (_keyMap.IsKey(KeyInputsFtd.CycleChaseMode, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // The camera interface comes from the movement namespace and is shared with
                // PickAndAssignTargetForFocus.
                i_cInput_cCameraControl.ChangeCameraMode();
            }

            if (_keyMap.IsKey(KeyInputsFtd.CycleProjectileFollowMode, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                i_cInput_cCameraControl.ChangeProjectileFollowMode();
            }

            if (_keyMap.IsKey(KeyInputsFtd.FocusCameraOnTarget, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Focuses on whatever is under the view ray and keeps the current focus distance.
                PickAndAssignTargetForFocus(Movement.DistanceChangeMethod.MaintainCurrentFocusDistance);
            }

            if (_keyMap.IsKey(KeyInputsFtd.SetFocusDistanceToTargetDistance, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Same targeting as above, but the focus distance snaps to the distance of the
                // target.
                PickAndAssignTargetForFocus(Movement.DistanceChangeMethod.SnapToTargetDistance);
            }


            // Mouse wheel scroll for weapon changing
            float wheelInput = Input.GetAxis("Mouse ScrollWheel");
            // Wheel and arrow keys are combined. Scrolling beyond 0.01 in either direction counts
            // as one step. If both an increase and a decrease signal arrive in one frame, the
            // increase wins because it is tested first.
            bool rightArrow = _keyMap.IsKey(KeyInputsFtd.WeaponSelectionJostleRight, KeyInputEventType.Pressed, ModifierAllows.Alt);
            bool leftArrow = _keyMap.IsKey(KeyInputsFtd.WeaponSelectionJostleLeft, KeyInputEventType.Pressed, ModifierAllows.Alt);

            if (wheelInput > 0.01 || rightArrow)
            {
                i_cInput_cControl.IncreaseWeaponSlot();
            }
            else if (wheelInput < -0.01 || leftArrow)
            {
                i_cInput_cControl.DecreaseWeaponSlot();
            }

            // Platformer foot latch
            if (Time.timeScale > 0.0f && _keyMap.IsKey(KeyInputsFtd.PlatformerModeFootLatchToggle, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Only accepted while time is running, like the mouse press events above.
                i_cInput_cMovement.FootLatchButtonPressed();
            }

        }


        /// <summary>
        /// Casts a 1000-unit view ray and offers each candidate position to one WhatAmILookingAt
        /// instance: missiles, active entries of three projectile pools, then the first block hit
        /// by a grid cast over all constructs. If a candidate is chosen, the camera is detached and
        /// focused on it using the given distance method.
        /// </summary>
        void PickAndAssignTargetForFocus(Movement.DistanceChangeMethod method)
        {
            Vector3 start, direction;
            // With a visible cursor the ray follows the mouse; otherwise it runs straight out of
            // the main camera.
            if (Cursor.visible)
            {
                Ray ray = CameraManager.GetSingleton().GetMousePointingRay();
                start = ray.origin;
                direction = ray.direction;
            }
            else
            {
                Transform camera = Core.Constants.Get.CamData.Main.transform;
                start = camera.position;
                direction = camera.forward; 
            }

            // The 1000 range matches the grid cast range below, so projectiles and blocks are
            // judged over the same distance.
            var whatAmILookingAt = new WhatAmILookingAt<IPositionReturn>(start, direction, 1000);

            // Missiles
            foreach (var item in Objects.Instance.Missiles.Objects)
            {
                // Each candidate goes through TryThis and is then recorded with OnTrue. The
                // tracked transform, not a fixed position, is stored, so a moving missile can
                // still be followed.
                if (whatAmILookingAt.TryThis(item.Position))
                {
                    whatAmILookingAt.OnTrue(new PositionReturnTransform(item.myTransform));
                }
            }

            // Advanced projectiles
            var poolAdv = Core.Pooling.Pooler.GetPool<Game.Pools.AdvProjectilePool>();
            // Walks the whole pool array up to PoolSize and skips inactive slots, since pooled
            // entries stay in the array when not in use.
            for (int i = 0; i < poolAdv.PoolSize; i++)
            {
                var projectile = poolAdv.PoolArray[i];
                if (projectile.Active)
                {
                    if (whatAmILookingAt.TryThis(projectile.Position))
                    {
                        whatAmILookingAt.OnTrue(new PositionReturnTransform(projectile.myTransform));
                    }
                }
            }

            // Cram projectiles
            var poolCram = Core.Pooling.Pooler.GetPool<Game.Pools.CramProjectilePool>();
            for (int i = 0; i < poolCram.PoolSize; i++)
            {
                var projectile = poolCram.PoolArray[i];
                if (projectile.Active)
                {
                    if (whatAmILookingAt.TryThis(projectile.Position))
                    {
                        whatAmILookingAt.OnTrue(new PositionReturnTransform(projectile.myTransform));
                    }
                }
            }

            // Original projectiles
            var projectilePool = Core.Pooling.Pooler.GetPool<Game.Pools.ProjectilePool>();
            for (int i = 0; i < projectilePool.PoolSize; i++)
            {
                var projectile = projectilePool.PoolArray[i];
                if (projectile.Active)
                {
                    if (whatAmILookingAt.TryThis(projectile.Position))
                    {
                        whatAmILookingAt.OnTrue(new PositionReturnTransform(projectile.myTransform));
                    }
                }
            }
 
            // The caster is reused from the field on each call rather than created anew.
            _ourCaster.Setup(start, direction, 1000, 1, false);
            GridCastReturn ourReturn = _ourCaster.GridCastAllConstructables();

            // Only hits on an actual block count. A hit without a block is ignored.
            if (ourReturn.HitSomething && ourReturn.FirstHit.BlockHit != null)
            {
                if (whatAmILookingAt.TryThis(ourReturn.FirstHit.InPointGlobal))
                {
                    whatAmILookingAt.OnTrue(new PositionReturnBlock(ourReturn.FirstHit.BlockHit));
                }
            }
            // The return is released as soon as its hit has been read, and it is not used after
            // this.
            ourReturn.FinishedWithForNow();

            IPositionReturn position = null;
            // When Done yields nothing, the camera is left untouched.
            if (whatAmILookingAt.Done(ref position))
            {
                i_cInput_cCameraControl.DetachCameraCompletely();
                i_cInput_cCameraControl.FocusExternalCameraOnThis(new Movement.FocusCameraSettings(position, method));
            }
       }

        /// <summary>
        /// A single caster shared by every focus request on this instance.
        /// </summary>
        GridCasting _ourCaster = new GridCasting();

        /// <summary>
        /// Build mode commands
        /// </summary>
        void BuildModeCommands()
        {
            // Place decoration
            if (_keyMap.IsKey(KeyInputsFtd.BuildModePlaceDecoration, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // This method mixes direct cBuild singleton calls with calls through the injected
                // build interface.
                cBuild.GetSingleton().PlaceDecoration();
            }

            if (_keyMap.IsKey(KeyInputsFtd.ToggleHotBarMode, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Flips the stored simple-build setting. From the next update, movement keys reach
                // the avatar in build mode unless QuickBuild is held.
                StaticOptionsManager.SetBuildModeSimpleOnOff(!_buildControls.SimpleBuildMode);
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModeToggleBlockConnections, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                cBuild.GetSingleton().ConnectionRuleChangeRequest();
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModeClearBlockSelection, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Turn building back off
                if (cBuild.GetSingleton().BuildingWith.Mode != BuildingWithMode.Prefab)
                {
                    // When the current selection is not a prefab, the loaded prefab is cleared.
                    // When it is a prefab, the selection goes back to that prefab's item as a
                    // single block to place.
                    cBuild.GetSingleton().SetLoadPrefab(null);
                    GUISoundManager.GetSingleton().PlayBeep();
                }
                else
                {
                    cBuild.GetSingleton().SetBlockToPlace(cBuild.GetSingleton().BuildingWith.Item);
                    GUISoundManager.GetSingleton().PlayBeep();
                }
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModeSubObjectEditor, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                // The editor is built from the two build-module accessors GetCC and GetC.
                new SubObjectUi(new SubObjectEditor(cBuild.GetSingleton().GetCC(), cBuild.GetSingleton().GetC())).ActivateGui();
            }

            // Build guide capture
            if (Debug.isDebugBuild && Core.Unity.OptionsListener.ShiftHeld)
            {
                // Debug builds only. Shift+L captures a single build instruction, read straight
                // from Unity Input.
                if (Input.GetKeyDown(KeyCode.L))
                {
                    cBuild.GetSingleton().CaptureBuildInstruction();
                }
            }

            if (Debug.isDebugBuild && Core.Unity.OptionsListener.AltHeld)
            {
                // Debug builds only. Alt+L calls the plural capture method instead.
                if (Input.GetKeyDown(KeyCode.L))
                {
                    cBuild.GetSingleton().CaptureBuildInstructions();
                }
            }

            // Copy paste
            if (_keyMap.IsKey(KeyInputsFtd.CopyConstruct, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                // Copy and paste are exclusive within a frame; copy wins if both keys are pressed.
                cBuild.GetSingleton().Copy();
            }
            else if (_keyMap.IsKey(KeyInputsFtd.PasteConstruct, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                cBuild.GetSingleton().Paste();
            }

            // Rename constructs
            if (_keyMap.IsKey(KeyInputsFtd.RenameCurrentConstruct, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                // In build mode, the rename key renames through the build module instead of the
                // interacted block.
                cBuild.GetSingleton().Rename();
            }

            // Inventory and item slot deal with
            if (!_keyMap.IsKey(KeyInputsFtd.QuickBuild, KeyInputEventType.Held, ModifierAllows.None))
            {
                // Opening the inventory from build mode
                if (_keyMap.IsKey(KeyInputsFtd.WealthManagement, KeyInputEventType.Pressed, ModifierAllows.Alt))
                {
                    // Skipped while QuickBuild is held, like the other QuickBuild-gated actions.
                    GUISoundManager.GetSingleton().PlayBeep();
                    i_cInput_cBuild.ToggleInventory();
                }
            }

            if (_keyMap.IsKey(KeyInputsFtd.SwapBlocks, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                i_cInput_cBuild.SwapBlock();
            }

            // Block mirroring
            if (_keyMap.IsKey(KeyInputsFtd.LockBlockRotation, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                i_cInput_cBuild.LockRotation();
            }

            if (_keyMap.IsKey(KeyInputsFtd.Shrink, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.ShrinkBlocks();
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModeRenderMode, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.ToggleView();
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildDetectionView, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.ToggleDetectionView();
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModePlaceMirror, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.PlaceMirror();
            }
            if (_keyMap.IsKey(KeyInputsFtd.BuildModePlaceMirrorCentral, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.PlaceMirrorCentral();
            }

            // Structural fill
            if (_keyMap.IsKey(KeyInputsFtd.FillStructure, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                i_cInput_cBuild.RequestFill();
            }

            // Freeze build mode
            if (_keyMap.IsKey(KeyInputsFtd.Freeze, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.ToggleFreeze();
            }

            // Magnet toggle- Requires tab key or similar to be held down to work
            i_cInput_cBuild.TabHeld(_keyMap.IsKey(KeyInputsFtd.QuickBuild, KeyInputEventType.Held, ModifierAllows.None));
            // The build module's "shift held" flag comes from the Down key binding, not from the
            // physical Shift key.
            i_cInput_cBuild.ShiftHeld(_keyMap.IsKey(KeyInputsFtd.Down, KeyInputEventType.Held, ModifierAllows.None));

            // Cycling constructs is exclusive within a frame; backwards wins if both keys are
            // pressed.
            if (_keyMap.IsKey(KeyInputsFtd.ConstructCycleBackwards, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.PreviousC();
            }
            else if (_keyMap.IsKey(KeyInputsFtd.ConstructCycleForwards, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.NextC();
            }

            if (_keyMap.IsKey(KeyInputsFtd.BuildModeRelativeConstructs, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                i_cInput_cBuild.ForceDisplayToggle();
            }
             

            // Construct open cutaway gui
            if (_keyMap.IsKey(KeyInputsFtd.ConstructCloseA, KeyInputEventType.Pressed, ModifierAllows.Alt))
            {
                MainConstruct m = i_cInput_cBuild.GetCC();
                if (m != null)
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    // The cutaway UI needs the build module's GetCC construct, and it does not
                    // open when that is null.
                    new CutawayUi(m.ChunkControls).ActivateGui();
                }
            }

            // Build guide capture
            AllConstruct a = i_cInput_cBuild.GetC();
            // A build-guide stage can be captured only while the build module has a current
            // construct.
            if (a != null)
            {
                var build = _keyMap.GetKeyDef(KeyInputsFtd.CaptureBuildGuideStage);
                build.IsKey(KeyInputEventType.Pressed, ModifierAllows.Alt);
                // The action is decided when the key is released. Held for more than 2 seconds,
                // for example 3 s, wipes the captured guide. A shorter hold, for example 0.5 s,
                // tries to add the current construct as a new stage.
                if (build.IsKey(KeyInputEventType.Released, ModifierAllows.Alt))
                {
                    if (build.TimeDownFor > 2.0f)
                    {
                        GUISoundManager.GetSingleton().PlayBeep();
                        Configured.i.BuildGuides.Capturer.Reset();
                        ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Message_CapturedBuildGuide", "Reset (wiped) the captured build guide", true)));
                    }
                    else
                    {
                        if (Configured.i.BuildGuides.Capturer.CaptureFtd(a))
                        {
                            GUISoundManager.GetSingleton().PlaySuccess();
                            // The step number reported is the stage count read after the capture,
                            // so the first successful capture shows that count.
                            ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("Message_AddedStepNumber", "Added step number {0} to the guide capturer", Configured.i.BuildGuides.Capturer.GuideStages.Count)));
                        }
                        else
                        {
                            GUISoundManager.GetSingleton().PlayFailure();
                            // Shown whenever CaptureFtd returns false.
                            ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Message_ManyBlocks", "Cannot capture build guide- vehicle has too many blocks", true)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles key selection for going to specific item slots- basic tab control
        /// </summary>
        public void KeyPressesForItemSelection()
        {
            // Same number-key mapping as the item slots (1 to 9 give 0 to 8, 0 gives 9), read
            // straight from Unity Input and sent to the build module. This method is public,
            // unlike the other per-mode handlers.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(0);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(3);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(4);
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(5);
            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(6);
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(7);
            }
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(8);
            }
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                i_cInput_cBuild.ItemSelectionKeyPressed(9);
            }
        }


        /// <summary>
        /// Operations called by build mode
        /// </summary>
        void BuildModeCommandsFixedUpdate()
        {
            // The height step is +1 for Jump and -1 for Descend. When both are held, Descend wins
            // because it is tested second.
            int intHeight = 0;
            if (_keyMap.IsKey(KeyInputsFtd.Jump, KeyInputEventType.Held, ModifierAllows.None))
                intHeight = 1;
            if (_keyMap.IsKey(KeyInputsFtd.Descend, KeyInputEventType.Held, ModifierAllows.None))
                intHeight = -1;

            // The vertical component is cleared so the build cursor moves only horizontally from
            // these keys. Height travels separately in intHeight.
            Vector3 movementDirection = _keyMap.GetMovemementDirection();
            movementDirection.y = 0;

            i_cInput_cBuild.MovementKeyPressed(intHeight, movementDirection);

            // Z and Y setting
            movementDirection.y = _keyMap.GetAxis(KeyInputsFtd.SpinZAxis, KeyInputsFtd.SpinZAxisSymmetric);
            // The same vector is reused: after the movement call, its y is overwritten with the
            // Z-spin axis value. The orientation call therefore gets x and z from the movement
            // keys and y as spin, which is why the movement call must come first.
            i_cInput_cBuild.OrientationKeyPressed(movementDirection);                          
        }


    }
}
