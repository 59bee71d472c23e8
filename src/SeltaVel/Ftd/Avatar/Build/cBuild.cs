/*
 * Runs the client side of build mode: it chooses which construct or sub-construct the player
 * builds on, keeps a build marker on that construct's cell grid, colours the marker to show what a
 * click will do, and turns key and mouse input into place, replace, remove, paint, fill, prefab
 * and sub-construct actions. The owning code drives it through RunUpdate for clicks, area erase
 * and undo/redo, RunFixedUpdate for detection views and hold-to-repeat actions, and RunLateUpdate
 * for placement indicators. DoBuildMode refreshes the marker cell, colour and addRemove, and the
 * click and repeat handlers then read those. State shared across these calls is C, buildMarker,
 * _markerLocalPosition, _buildLocalRotation, addRemove, H2P and BuildingWith. Block changes go to
 * the local server interface when i_cBuild_sBuild is set and otherwise go out as RPCs on this
 * object's NetworkView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Avatar.Movement;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ftd.Constructs.Modules.All.Damage;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding.Types;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui.Special.ScrollingMessages;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Id;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Pooling;
using SeltaVel.Effects.Pools.Placements;
using SeltaVel.Core.Drawing;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Sets;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Ui.Tips;
using UnityEngine.Rendering;
using SeltaVel.Common.ChunkCreators.Chunks;
using UnityEngine.UI;
using SeltaVel.Core;
using Ftd.Planets.Factions.Players;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Common.ChunkCreators;

/// <summary>
/// Class for building reimplementation. This is where we process block selection for our own implementation and it interfaces
/// with all of the rest of the Build Mode code such as cBuild_sBuild.
/// </summary>
namespace SeltaVel.Ftd.Avatar.Build
{

    /// <summary>
    /// Implements one narrow interface per collaborator (input, HUD, inventory, server, world), so
    /// each of them sees only the slice of build mode it needs. Start registers the instance as the
    /// static singleton that GetSingleton and the static Fill coroutine rely on.
    /// </summary>
    public class cBuild : MonoBehaviour, I_cInput_cBuild, I_c_cBuild, I_All_cBuild, I_inventory_cBuild, I_sBuild_cBuild, I_world_cBuild
    {
        /// <summary>
        /// The collaborator references are injected through the Set_ methods below. A null
        /// i_cBuild_sBuild is what switches every block-changing method in the buffering region
        /// from direct local calls to RPCs sent to the server.
        /// </summary>
        public I_cBuild_sBuild      i_cBuild_sBuild;     //Definition of a method for communicating with the server
        public I_cBuild_HUD         i_cBuild_HUD;        //Definition of a method for updating the HUD for the ingame build mode
        public I_All_Movement       i_All_Movement;      //Get access to the game camera
        public I_cBuild_cMovement   i_cBuild_cMovement;
        public I_All_ConstructableSelector i_All_ConstructableSelector; //Get access to which construct we are looking at
        public I_cBuild_cControl    i_cBuild_cControl;
        public I_cBuild_cCameraControl i_cBuild_cCameraControl;

        /// <summary>
        /// Assigned in Start. Until then GetSingleton returns null, and Fill, which places through
        /// this reference, cannot run.
        /// </summary>
        private static cBuild me;

        /// <summary>
        /// Within this class only the Color* methods write this, so the marker colour and the
        /// meaning of the next click always change together. The click handlers read it to decide
        /// between placing, replacing, removing or painting.
        /// </summary>
        public enumAddRemove addRemove;                          //Does clicking the mouse add or remove
        /// <summary>
        /// Integer cell in C's local grid. Complex mode rebuilds it from the marker transform on
        /// every DoBuildModeComplex, while simple mode takes it from the camera raycast in
        /// DoBuildModeSimple.
        /// </summary>
        Vector3i        _markerLocalPosition;         //Position relative to the construct pos the build marker is up to
        public BuildMarker buildMarker;                      //Client/Singleplayer holds a local build marker
        public Material material;
        public Transform visual;

        /// <summary>
        /// Every user-facing string in this class is read from this file by key, with the English
        /// text passed as the fallback.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build");

        /// <summary>
        /// Setting the mode raises enter and exit events only when it crosses the boundary between
        /// the two active states and everything else. Switching between active and activeInventory
        /// raises nothing, and so does setting the same value twice.
        /// </summary>
        public enumBuildMode buildMode 
        {
            get
            {
                return _buildMode;
            }
            set
            {
                // Leaving either active state for any other value fires the exit event. Entering
                // either active state from outside them fires the enter event. The backing field
                // is written after the check so that the check can compare old and new values.
                if ((_buildMode == enumBuildMode.active || _buildMode == enumBuildMode.activeInventory) &&
                    value != enumBuildMode.active &&
                    value != enumBuildMode.activeInventory)
                {
                    new GameEvents().__OnExitBuildMode();
                }
                else if ((value == enumBuildMode.active || value == enumBuildMode.activeInventory) &&
                         _buildMode != enumBuildMode.active &&
                         _buildMode != enumBuildMode.activeInventory)
                {
                    new GameEvents().__OnEnterBuildMode();
                }

                _buildMode = value;
            }
        } 
        
        /// <summary>
        /// Starts inactive, so the first Toggle goes down the enter path.
        /// </summary>
        private enumBuildMode _buildMode = enumBuildMode.inactive;

        /// <summary>
        /// May be a main construct or a sub-construct. StopBuildMode sets it to null, and most
        /// methods below read C without a check, so they assume build mode is running.
        /// </summary>
        public AllConstruct C       { get; set; }   //Reference to the construct we are building on - might not necessarily be SC?
        /// <summary>
        /// Team whose resources pay for placements; BuildChecks.CheckResourceCost receives it on
        /// every cost check.
        /// </summary>
        public ObjectId     team    = ObjectId.NoLinkage;
        /// <summary>
        /// Orientation of the next block relative to C. OrientationKeyPressed, LockRotation and
        /// block swapping change it, and placement, fill, replace and prefab commands all read it.
        /// </summary>
        private Quaternion  _buildLocalRotation = Quaternion.identity;
        /// <summary>
        /// Holds the mode (item, paint, prefab, sub-object) and the current item, prefab or
        /// sub-construct. Almost every branch in this class first checks BuildingWith.Mode.
        /// </summary>
        public BuildingWith BuildingWith { get; private set; } = new BuildingWith();
        /// <summary>
        /// Palette index applied to placed and painted blocks, and used by ColorPaint to tint the
        /// marker.
        /// </summary>
        public int _colorIndex { get; set; }

        /// <summary>
        /// One caster is reused for the camera raycasts. Each cast result is handed back with
        /// FinishedWithForNow on every exit path.
        /// </summary>
        public GridCasting _ourCaster = new GridCasting();
        /// <summary>
        /// The double-tap fields remember the last direction input and when it came, so
        /// CheckForDoubleTap can switch stepSize to the fast value.
        /// </summary>
        public KeyCode doubleTapKey;
        public float doubleTapTime;
        public bool doubleTapActive;
        /// <summary>
        /// Hold-to-repeat counters for the left and right mouse buttons, advanced once per fixed
        /// tick in RunFixedUpdate and reset whenever the other button or no button is held.
        /// </summary>
        private int lcCount;
        private int rcCount;
        /// <summary>
        /// Distance the marker moves on each continuous Step call. CheckForDoubleTap sets it to
        /// stepSizeNormal or stepSizeFast.
        /// </summary>
        public float stepSize       = 0.1f;
        public float stepSizeNormal = 0.1f;
        public float stepSizeFast   = 0.4f;
        /// <summary>
        /// Counters restart at countWarmUp after a click, and a repeat fires once a counter reaches
        /// countToPlace divided by HoldToBuildSpeed, rounded up. With a speed of 1 the threshold is
        /// 10, so the first repeat comes 20 fixed ticks after the click (from -10 to 10) and later
        /// repeats every 10 ticks, because the counter then restarts from 0.
        /// </summary>
        private int  countWarmUp    = -10;
        private int  countToPlace   = 10;
        /// <summary>
        /// Indicator distance scale, set by DrawIndicators from scaleBasedOnDistance and read by D.
        /// </summary>
        public float h;//height for distance indicator
        public bool tabHeld         = false;
        public bool shiftHeld       = false;
        /// <summary>
        /// Read once when the component is created. CheckUndoRedo uses them to decide when
        /// undo/redo counts as being in battle.
        /// </summary>
        private bool isSPDesigner   = InstanceSpecification.i.Header.IsSinglePlayerDesigner;
        private bool isAdventure    = InstanceSpecification.i.Header.IsAdventure;
        /// <summary>
        /// Refreshed each frame by CheckUndoRedo. IsUndoRedoEnabled returns its negation.
        /// </summary>
        private bool isInBattle     = false;

        /// <summary>
        /// Both profile modules are loaded in Start. Every option and key check below depends on
        /// them.
        /// </summary>
        private FtdKeyMap _keyMap;
        private MBuild_Ftd _options;

        /// <summary>
        /// Cycled by ToggleDetectionView. RunFixedUpdate rebuilds CardiodViewer from it on every
        /// tick.
        /// </summary>
        public DetectionView     DetectionView              = DetectionView.None;
        public ICardiodView      CardiodViewer;

        /// <summary>
        /// Previous and older direction inputs for orientation and movement. Aux.AnalogueToButton
        /// turns analogue input into button-like steps with their help. downLastFrame keeps the
        /// sign of each orientation axis from the previous call.
        /// </summary>
        Vector3 downLastFrame           = Vector3.zero;
        Vector3 lastDirOrientation      = Vector3.zero;
        Vector3 historicDirOrientation  = Vector3.zero;
        int     jumpedLastFrame         = 0;
        /// <summary>
        /// Counts calls per axis for which a direction has been held, positive for the positive
        /// direction and negative for the negative one. MovementKeyPressed uses the count to tell a
        /// short tap from a hold.
        /// </summary>
        Vector3i   holdDuration            = Vector3i.zero; //measures how long to wait before placing another block
        Vector3 lastDirMovement         = Vector3.zero;
        Vector3 historicDirMovement     = Vector3.zero;
        /// <summary>
        /// Marker position when the current hold began. Tap moves jump exactly one cell from this
        /// rounded position, not from wherever continuous stepping has drifted.
        /// </summary>
        Vector3 lpWhenStartedHold       = Vector3.zero;

        /// <summary>
        /// Hold-to-place state toggled in ComplexRunUpdate. While it is not idle, clicks are
        /// ignored and PerformHoldToPlace acts on each fixed tick instead.
        /// </summary>
        public enumH2P H2P              = enumH2P.idle;

		/// <summary>
		/// When true, RunUpdate asks ThrustDisplayer to draw the construct's thrust every frame.
		/// ForceDisplayToggle flips it.
		/// </summary>
		public bool _displayThrust      = false;

	    /// <summary>
	    /// Marker and indicator scale derived from camera orbit distance in DoBuildModeComplex. It
	    /// is 1 in simple, prefab and sub-object modes and when meshes are shrunk.
	    /// </summary>
	    float   scaleBasedOnDistance    = 1;
	    /// <summary>
	    /// Simple mode's block under the camera ray, set by DoBuildModeSimple. A miss leaves the
	    /// previous block in place, so callers check IsDeleted before using it.
	    /// </summary>
	    private Block BPlacingOn;


        /// <summary>
        /// Setting this makes every method in the buffering region call the local server interface
        /// directly instead of sending RPCs.
        /// </summary>
        public void unnetworked_Set_I_cBuild_sBuild(I_cBuild_sBuild i_cBuild_sBuild)
        {
            this.i_cBuild_sBuild = i_cBuild_sBuild;
        }

        public void Set_I_cBuild_HUD(I_cBuild_HUD i_cBuild_HUD)
        {
            this.i_cBuild_HUD = i_cBuild_HUD;
        }

        public void Set_I_All_Movement(I_All_Movement i_All_Movement)
        {
            this.i_All_Movement = i_All_Movement; 
        }

        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector)
        {
            this.i_All_ConstructableSelector = i_All_ConstructableSelector;
        }

        public void Set_I_cBuild_cMovement(I_cBuild_cMovement i_cBuild_cMovement)
        {
            this.i_cBuild_cMovement = i_cBuild_cMovement;
        }

        public void Set_I_cBuild_cControl(I_cBuild_cControl instance)
        {
            i_cBuild_cControl = instance;
        }

        public void SetTeam(ObjectId team)
        {
            this.team = team;
        }

        public void Set_I_cBuild_cCameraControl(I_cBuild_cCameraControl instance)
        {
            i_cBuild_cCameraControl = instance;
        }

        /// <summary>
        /// Returns the instance registered in Start, or null before any Start has run.
        /// </summary>
        public static cBuild GetSingleton()
        {
            return me;
        }

        /// <summary>
        /// Null when no construct is selected, so callers of GetUndoRedo must handle null.
        /// </summary>
        private IUndoRedoModule UndoRedo => C?.Main.undoRedo;

        /// <summary>
        /// Registers with the inventory UI and pre-selects the wood block item, which runs
        /// SetBlockToPlace through the inventory. Then it caches the build options and key map that
        /// the rest of the class reads.
        /// </summary>
        public void Start()
        {
            me = this;
            InventoryGUI.Instance.BM = this;
            InventoryGUI.Instance.SetToItemNumber("Wood Block", this);
            _options = ProfileManager.Instance.GetModule<MBuild_Ftd>();
            _keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
        }

        public MBuild_Ftd GetOptions()
        {
            return _options;
        }

        /// <summary>
        /// Reflects the isInBattle value computed by the most recent CheckUndoRedo call, so the
        /// result can lag one frame behind.
        /// </summary>
        public bool IsUndoRedoEnabled()
        {
            return !isInBattle;
        }

        public IUndoRedoModule GetUndoRedo()
        {
            return UndoRedo;
        }

        /// <summary>
        /// The marker is a separate GameObject, so it is destroyed here along with this component.
        /// </summary>
        public void OnDestroy()
        {
            if (buildMarker)
            {
                Destroy(buildMarker.gameObject);
            }
        }

        /// <summary>
        /// With no construct, building is allowed. The comparison with false makes a missing Main
        /// or board section count as allowed too, so only an explicit false from the board section
        /// blocks building.
        /// </summary>
        public bool CanBuildBlocks()
        {
            if (C == null)
            {
                return true;
            }

            return C.Main?.GetBoardSection()?.CanBuildBlocks(GAME_STATE.MyTeam, null) != false;
        }

        /// <summary>
        /// Simple mode copies the block hit by the camera ray; complex mode copies whatever block
        /// occupies the marker cell. A beep or a failure sound reports the result of the copy.
        /// </summary>
        public void Copy()
        {
            if (_options.SimpleBuildMode)
            {
                if (RootCopyPaster.Copy<Block>(BPlacingOn))
                    GUISoundManager.GetSingleton().PlayBeep();
                else
                    GUISoundManager.GetSingleton().PlayFailure();
            }
            else
            {
                if (RootCopyPaster.Copy<Block>(C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition)))
                    GUISoundManager.GetSingleton().PlayBeep();
                else
                    GUISoundManager.GetSingleton().PlayFailure();
            }
        }

        /// <summary>
        /// Pastes onto the same target that Copy would use in each mode, with a success sound
        /// instead of a beep.
        /// </summary>
        public void Paste()
        {
            if (_options.SimpleBuildMode)
            {
                if (RootCopyPaster.Paste<Block>(BPlacingOn))
                    GUISoundManager.GetSingleton().PlaySuccess();
                else
                    GUISoundManager.GetSingleton().PlayFailure();
            }
            else
            {
                if (RootCopyPaster.Paste<Block>(C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition)))
                    GUISoundManager.GetSingleton().PlaySuccess();
                else
                    GUISoundManager.GetSingleton().PlayFailure();
            }
        }

        /// <summary>
        /// Complex mode falls back to the active block of a sub-construct in the marker cell when
        /// no ordinary block is there. Nothing opens if neither exists.
        /// </summary>
        public void Rename()
        {
            Block theBlockToName;
            if (_options.SimpleBuildMode)
            {
                theBlockToName = BPlacingOn;
            }
            else
            {
                theBlockToName = C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
                if (theBlockToName == null)
                {
                    theBlockToName = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(_markerLocalPosition)?.ActiveBlock;
                }
            }

            if (theBlockToName != null)
            {
                // The getter and setter closures capture the chosen block, so the editor keeps
                // editing that block even if the marker moves while it is open.
                TextEdit edit = new TextEdit(theBlockToName, () => (string)theBlockToName.IdSet.Name, s => theBlockToName.IdSet.Name.Us = s);
                edit.EditorName = _locFile.Format("String_EditorName", "'{0}' name", theBlockToName.Name);
                // Names are limited to 30 characters in the editor.
                edit.CharacterCount = 30;
                new TextEditorUi(edit).ActivateGui();
            }
        }

        /// <summary>
        /// Forwards control-mode changes to the camera controller only while build mode is not
        /// inactive.
        /// </summary>
        public void ControlModeChanged()
        {
            if (buildMode != enumBuildMode.inactive)
            {
                i_cBuild_cCameraControl.ControlModeChanged();
            }
        }

        #region NetworkableVersionsOfFunctions

        //Server methods are in here because there is no unnetworked equivalent - server does not exist

        #region ServerMethods - Do Nothing Currently

        [RPC]public void Server_PlaceSubConstructableOnConstructable(NetworkViewID NVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, int colorIndex)
        {
            // The RPC calls in the buffering region name these methods with RPCMode.Server. On
            // this object each receiver only logs an on-screen error.
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }

        [RPC] public void Server_RemoveBlock(NetworkViewID CNVID, Vector3 localPosition)
        {
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }

        [RPC] public void Server_PlaceBlockOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, int colorIndex)
        {
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }

        [RPC] public void Server_PlaceConstructable(int i1, int i2, int i3, int i4, Vector3 worldPos, Quaternion worldRot, NetworkMessageInfo info)
        {
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }

        [RPC] public void Server_PaintBlock(NetworkViewID CNVID, Vector3 localPosition, int colorIndex)
        {
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }

        [RPC] public void Server_ReplaceBlock(
            NetworkViewID CNVID,
            Vector3 LP,
            Quaternion LR,
            int i1, int i2, int i3, int i4,
            int colorIndex
            )
        {
            AdvLogger.LogError("Should never be called", LogOptions.InGameScreenMessage);
        }
        #endregion

        #endregion

        public Quaternion GetBuildMarkerLocalRotation()
        {
            return _buildLocalRotation;
        }

        public void SetBuildMarkerLocalRotation(Quaternion rotation)
        {
            _buildLocalRotation = rotation;
        }

        /// <summary>
        /// With the inventory open, the number key assigns the selected item to toolbar slot ii.
        /// Otherwise it picks the item already in that slot.
        /// </summary>
        public void ItemSelectionKeyPressed(int ii)
        {
            if (IsActiveInventory())
            {
                ProfileManager.Instance.GetModule<MBuildToolbar_Ftd>().AssignItem(ii);
                return;
            }

            ProfileManager.Instance.GetModule<MBuildToolbar_Ftd>().SelectItem(ii);
        }

        public enumAddRemove GetAddRemove()
        {
            return addRemove;
        }

        /// <summary>
        /// Requires a live marker; StopBuildMode destroys the marker and sets the field to null.
        /// </summary>
        public Transform GetBuildMarkerTransform()
        {
            return buildMarker.transform;
        }

        /// <summary>
        /// Switches to free paint and drops any item mesh on the marker, so
        /// SetMarkerStyleAndColorAndUpdateHUD then shows the paint colour.
        /// </summary>
        public void BeginFreePaint()
        {
            BuildingWith.Mode = BuildingWithMode.Paint;
            if (buildMarker != null)
            {
                buildMarker.ResetMesh();
            }
        }
        /// <summary>
        /// An invalid saved sub-object is ignored and the current mode is kept. Otherwise the mode
        /// switches to SubObject and the marker shows the blueprint's preview. This needs an
        /// existing marker.
        /// </summary>
        public void SetLoadConstructable(SavedSubObject subObject)
        {
            if (!subObject.IsValid)
            {
                return;
            }               
            BuildingWith.SubconstructableToLoad = subObject;
            BuildingWith.Mode = BuildingWithMode.SubObject;
            buildMarker.ResetMesh();
            buildMarker.PlacePrefabVisuals(subObject.Blueprint);
        }

        /// <summary>
        /// A null argument keeps the prefab already held, or else uses an empty SavedSubObject. A
        /// valid prefab puts the marker in magenta placement style; an invalid one puts it in cyan
        /// capture style, so the next click captures blocks into it.
        /// </summary>
        public void SetLoadPrefab(SavedSubObject incomingPrefab)
        {
            BuildingWith.Prefab = incomingPrefab ?? BuildingWith.Prefab ?? new SavedSubObject(null);
            BuildingWith.Mode = BuildingWithMode.Prefab;
            // SetVisualSize runs before the branch and again after SetPrefabPlaceMesh, so the
            // visual box matches the prefab dimensions both before and after the mesh swap.
            SetVisualSize();
            if (BuildingWith.Prefab.IsValid)
            {
                ColorMagenta();
                buildMarker.SetPrefabPlaceMesh();
                SetVisualSize();
                buildMarker.PlacePrefabVisuals(BuildingWith.Prefab.Blueprint);
            }
            else
            {
                buildMarker.ResetMesh();
                ColorCyan();
                buildMarker.SetPrefabCaptureMesh();
            }
        }

        /// <summary>
        /// The mode is reset to Item and the item cleared first, then chosen by inventory type.
        /// Item entries that are sub-construct active blocks are ignored, while prefab and
        /// sub-object entries hand over to SetLoadPrefab or SetLoadConstructable.
        /// </summary>
        public void SetBlockToPlace(InventoryItemBaseClass item)
        {
            if (buildMarker != null)
            {
                buildMarker.ResetMesh();
            }

            BuildingWith.Mode = BuildingWithMode.Item;
            BuildingWith.Item = null;

            // A null item leaves Mode at Item with no item, so the fallback below selects the wood
            // block.
            if (item != null)
            {
                if (item.GetInventoryObjectType() == InventoryObjectType.Item)
                {
                    if ((item as ItemDefinition).ItemType != enumItemType.subconstructableActiveBlock)
                    {
                        BuildingWith.Item = item as ItemDefinition;
                        if (buildMarker != null)
                        {
                            // The item's own mesh is shown only when its settings ask for it and a
                            // mesh exists; otherwise the default marker cube stays.
                            if (BuildingWith.Item.ExtraSettings.ViewMeshWhenPlacing && BuildingWith.Item.HasMesh())
                            {
                                buildMarker.ChangeMesh(BuildingWith.Item.GetMesh());
                            }
                            else
                            {
                                buildMarker.ResetMesh();
                            }
                        }
                    }
                }
                else if (item.GetInventoryObjectType() == InventoryObjectType.Prefab)
                {
                    SetLoadPrefab((item as PrefabDefinition).GetPrefab());
                }
                else if (item.GetInventoryObjectType() == InventoryObjectType.SubObject)
                {
                    SetLoadConstructable((item as PrefabDefinition).GetPrefab());
                }
            }

            // Runs for prefab and sub-object entries too, so BuildingWith.Item is never left null
            // after this method. For example, choosing a prefab leaves Mode at Prefab and Item at
            // the wood block.
            if (BuildingWith.Item == null)
            {
                BuildingWith.Item = Configured.i.Get<ModificationComponentContainerItem>().Find("Wood block", out bool _);
            }
        }

        public bool IsActive()
        {
            return buildMode == enumBuildMode.active;
        }

        public bool IsInactive()
        {
            return buildMode == enumBuildMode.inactive;
        }

        public bool IsActiveInventory()
        {
            return buildMode == enumBuildMode.activeInventory;
        }

        /// <summary>
        /// Compares against the main construct, so this is true while building on any sub-construct
        /// of c as well.
        /// </summary>
        public bool IsBuildingOn(IMainConstructBlock c)
        {
            return (buildMode != enumBuildMode.inactive) && (GetCC() == c);
        }

        /// <summary>
        /// Simple mode returns the raycast block. Complex mode returns the block in the marker
        /// cell, which is null for an empty cell.
        /// </summary>
        public Block GetBlockUnderCursor()
        { 
            if (_options.SimpleBuildMode)
                return BPlacingOn;

            return C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
        }

        /// <summary>
        /// Returns whether build mode is running afterwards. It refuses outright when the instance
        /// rules disable build mode. With no UI open it cycles inactive to active, or leaves active
        /// by stepping into a sub-construct or stopping. With a UI open it only closes the
        /// inventory state.
        /// </summary>
        public bool Toggle()
        {
            if (InstanceSpecification.i.Header.CommonSettings.BuildModeRules == BuildModeRules.Disabled)
            {
                return false;
            }

            //Cycle through various modes
            if (!Get.UserInput.UiOpen)
            {
                if (buildMode == enumBuildMode.inactive)
                {
                    buildMode = enumBuildMode.active;
                }
                else if (buildMode == enumBuildMode.active || buildMode == enumBuildMode.activeInventory)
                {
                    // When the marker sits on a sub-construct of the current construct, the toggle
                    // moves building onto that sub-construct and stays active, so the key steps
                    // down a level instead of leaving build mode.
                    SubConstruct subConstructableViaLocalPosition = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(_markerLocalPosition);
                    if (subConstructableViaLocalPosition != null)
                    {
                        SwapToBuildOnThis(subConstructableViaLocalPosition.AllBasics.GetClosestBlockToGlobalPoint(subConstructableViaLocalPosition.SafePosition, false, 100f));
                        return true;
                    }
                    if (buildMode == enumBuildMode.activeInventory)
                    {
                        InventoryGUI.Instance.DeactivateGui();
                    }
                    buildMode = enumBuildMode.inactive;
                }

                // This is reached only when the branch above has just switched from inactive,
                // because the active branch always ends either in a return or in inactive.
                if (buildMode == enumBuildMode.active)
                {
                    FindConstructableToBuildOnAndStartBuildMode();

                    // The search may end with no construct: it may hand off to a force or place a
                    // new vehicle through the server without setting C. In that case the mode is
                    // put back to inactive.
                    if (C == null || C.Destroyed)
                    {
                        buildMode = enumBuildMode.inactive;
                        return false;
                    }

                    return true;
                }

                // Reached only right after leaving the active states, to tear down the camera,
                // controls and marker.
                if (buildMode == enumBuildMode.inactive)
                {
                    StopBuildMode(StopBuildModeType.ManualInOut);
                    return false;
                }
                return true;
            }
            else
            {
                // With a UI open, only the inventory state can be toggled off; every other state
                // reports true and is left as it is.
                if (buildMode == enumBuildMode.activeInventory)
                {
                    buildMode = enumBuildMode.inactive;
                    StopBuildMode(StopBuildModeType.ManualInOut);
                    InventoryGUI.Instance.DeactivateGui();
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Starts building on a given construct with the marker above its closest block. The marker
        /// cell is then set to the block's own cell rather than the cell above it, and the next
        /// DoBuildModeComplex takes the cell from the marker transform again. A null or destroyed
        /// construct is ignored.
        /// </summary>
        public void RemoteCallToStartBuildOnThisConstructable(AllConstruct C)
        {
            if (C == null) return;
            if (C.Destroyed) return;
            this.C = C;
            Block closestBlockToGlobalPoint = C.AllBasicsRestricted.GetClosestBlockToGlobalPoint(this.C.SafePosition, false, 100f);
            StartBuildModeSecondary(closestBlockToGlobalPoint);
            if (closestBlockToGlobalPoint != null)
            {
                _markerLocalPosition = closestBlockToGlobalPoint.LocalPosition;
            }
            else
            {
                _markerLocalPosition = Vector3i.zero;
            }
        }

        /// <summary>
        /// Tries candidates in a fixed order. First an own-team construct under the cursor whose
        /// force does not keep separate resources. Then an own force under the crosshair, which is
        /// handed to strategic building. Then, in order, the tutorial's first construct, a stop
        /// when new vehicles are banned, a structure on terrain in view, the nearest own construct,
        /// and finally a new vehicle in front of the camera.
        /// </summary>
        private void FindConstructableToBuildOnAndStartBuildMode()
        {
            AllConstruct constructOnCursor = i_All_ConstructableSelector.Get_LookSC_LookC(true);

            if (constructOnCursor != null)
            {
                //1. Focused on a construct?
                if (constructOnCursor.GetTeam() == GAME_STATE.MyTeam && !constructOnCursor.Main.GetForce().ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
                {
                    // The raycast may find a block on one of the construct's sub-constructs and
                    // swap constructOnCursor for that sub-construct through the ref parameter. C
                    // is assigned after the call so it picks up the swap.
                    Block blockOnClient = RaycastToFindClosestBlock(ref constructOnCursor); //Finds a block on the specified construct (prioritising it)
                    C = constructOnCursor;
                    StartBuildModeSecondary(blockOnClient);
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
            else
            {
                // The range is passed by reference, so the selector can change it while it picks
                // the force.
                float minimumRange = 3000f;
                Force force = ForceManager.Instance.SelectForceUsingCrossHair(
                    f => f.FactionId == GAME_STATE.MyTeam && 
                              f.State == enumForceState.InPlay && 
                              !BattleOrchestrator.Battling, 
                    ref minimumRange);
                
                if (force != null)
                {
                    if (!force.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
                    {
                        StrategicAndTacticalActions.BuildOnThisForce(force);
                    }
                    // Returns whether or not building on the force was allowed, so a force under
                    // the crosshair stops the search in either case.
                    return;
                }

                // When the tutorial does not allow the standard spawn look-up, build mode goes
                // straight onto the first static construct.
                // RemoteCallToStartBuildOnThisConstructable ignores null if there is none.
                if (!TutorialSettings.AvailabilityOf.This(Operation.LookStandardSpawn))
                {
                    RemoteCallToStartBuildOnThisConstructable(StaticConstructablesManager.constructables.FirstOrDefault());
                    return;
                }

                if (InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.NoNewVehicles)
                {
                    return;
                }

                // A terrain hit that leads to a placed structure ends the search; otherwise the
                // search continues with nearby constructs.
                if (RayCastToFindTerrain())
                    return;

                //3. Nothing found so find the closest structure
                MainConstruct constructable = StaticConstructablesManager.FindClosestConstructableInBounds(transform.position, (t) => t.GetTeam() == GAME_STATE.MyTeam && !t.IsScrapping);
                if (constructable != null)
                {
                    //Build on the found structure
                    C = constructable;
                    Block blockOnClient = C.AllBasicsRestricted.GetClosestBlockToGlobalPoint(transform.position, false, 100f);
                    StartBuildModeSecondary(blockOnClient);
                    return;
                }

                //If no structure found build a new vehicle
                BuildingWith.Item = Configured.i.Get<ModificationComponentContainerItem>().Find("Vehicle", out bool found);
                if (found)
                {
                    Transform moveTransform = i_All_Movement.GetCamTransform();
                    Vector3 worldPos = moveTransform.position + moveTransform.forward * 3f + moveTransform.up;
                    Quaternion worldRot = moveTransform.rotation;
                    PlaceConstructable(worldPos, worldRot);
                }
            }
        }

        /// <summary>
        /// Moves building onto the construct or sub-construct that owns block B without moving the
        /// camera. The marker cell is then set to B's own cell, overriding the cell above B that
        /// StartBuildModeSecondary chose.
        /// </summary>
        public void SwapToBuildOnThis(Block B)
        {
            C = B.GetConstructableOrSubConstructable() as AllConstruct;
            StartBuildModeSecondary(B, false);
            _markerLocalPosition = B.LocalPosition;
        }

        /// <summary>
        /// A sub-construct is entered through its active block and a main construct through the
        /// block at cell 0,0,0. The selected item is then replaced with the item found by the fixed
        /// GUID.
        /// </summary>
        public void SwapToBuildOnNewConstruct(AllConstruct construct)
        {
            SubConstruct subConstruct;
            if ((subConstruct = construct as SubConstruct) != null)
                SwapToBuildOnThis(subConstruct.ActiveBlock);
            else
                SwapToBuildOnThis(construct.AllBasics[0, 0, 0]);
            SetBlockToPlace(Configured.i.Get<ModificationComponentContainerItem>().Find(new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73")));
        }

        /// <summary>
        /// PlaceBuildMarker must run first: it creates the marker or binds it to the current C, and
        /// the lines below position that marker. Camera and controls are switched into build mode,
        /// and hold-to-place is reset.
        /// </summary>
        public void StartBuildModeSecondary(Block B, bool updateCamera = true)
        {
            PlaceBuildMarker();
            buildMode = enumBuildMode.active;
            i_cBuild_cCameraControl.SetBuildMode(true, updateCamera);
            i_cBuild_cControl.SetBuildMode(true);
            H2P = enumH2P.idle;
            if (B != null)
            {
                // Places the marker one cell above the top of B's size. For example, a block at
                // (2,0,3) with SizePos.y 0 puts the marker at (2,1,3), and with SizePos.y 2 at
                // (2,3,3).
                buildMarker.transform.localPosition = (B.LocalPosition + Vector3i.up * (B.item.SizeInfo.SizePos.y + 1)).ToVector3();
            }
            else
            {
                buildMarker.transform.localPosition = Vector3.zero;
            }
            // Marker rotation is reset here; the block orientation itself lives in
            // _buildLocalRotation and is kept.
            buildMarker.transform.localRotation = Quaternion.identity;
            _markerLocalPosition = (Vector3i)buildMarker.transform.localPosition;
        }

        /// <summary>
        /// Camera and controls are released, the marker destroyed and C cleared. The old construct
        /// is captured first because the cleanup check below still needs it after C is null.
        /// </summary>
        public void StopBuildMode(StopBuildModeType stopType, bool revertToOldCamera = true)
        {

            //Clear build mode
            AllConstruct allConstruct = C;
            i_cBuild_cCameraControl.SetBuildMode(false, revertToOldCamera);
            i_cBuild_cControl.SetBuildMode(false);
            H2P = enumH2P.idle;
            if (buildMarker)
            {
                Destroy(buildMarker.gameObject);
                buildMarker = null;
            }
            buildMode = enumBuildMode.inactive;
            C = null;

            // When the stop was not the player's own toggle, a main construct that still has
            // exactly one block and was spawned less than 5 seconds ago is scrapped with a
            // message. This only happens where the tutorial allows the standard spawn look-up.
            if (stopType != StopBuildModeType.ManualInOut)
            {
                if (allConstruct != null && !allConstruct.Destroyed)
                {
                    if (TutorialSettings.AvailabilityOf.This(Operation.LookStandardSpawn))
                    {
                        if (allConstruct.IsMain)
                        {
                            if (allConstruct.AllBasicsRestricted.AliveAndDead.Count == 1)
                            {
                                if (allConstruct.Main.SpawnTime.Since < 5f)
                                {
                                    ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Message_ConstructDestroyed", "Construct destroyed because it has only a single block and was presumably created by accident", true)));
                                    ForceScrappingSync.Instance._ScrapInPlayAndCompletelyDestroy(allConstruct.Main.GetForce());
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Input Functions - Some of these work for both Singleplayer and Multiplayer

        /// <summary>
        /// Opens the inventory only if the inventory UI accepts activation; otherwise the mode
        /// stays active. Always reports the input as handled.
        /// </summary>
        public bool ToggleInventory()
        {
            if (buildMode == enumBuildMode.active)
            {
                if (InventoryGUI.Instance.Activate(this))
                    buildMode = enumBuildMode.activeInventory;
            }
            else if (buildMode == enumBuildMode.activeInventory)
            {
                buildMode = enumBuildMode.active;
                InventoryGUI.Instance.DeactivateGui();
            }
            return true;
        }

        /// <summary>
        /// Only works while actively building. Simple mode reads the raycast block, complex mode
        /// the marker cell.
        /// </summary>
        public bool SwapBlock()
        {
            if (buildMode == enumBuildMode.active)
            {
                if (_options.SimpleBuildMode)
                    return SwapBlockSimple();
                return SwapBlockComplex();
            }
            return false;
        }

        /// <summary>
        /// Selects the hit block's item in the inventory and copies its rotation, so the next
        /// placement matches it. A failure sound plays when the inventory cannot select that item.
        /// </summary>
        private bool SwapBlockSimple()
        {
            if (BPlacingOn != null)
            {
                if (InventoryGUI.Instance.SetToItemNumber(BPlacingOn.item, this))
                {
                    _buildLocalRotation = BPlacingOn.LocalRotation;
                    GUISoundManager.GetSingleton().PlayBeep();
                    return true;
                }

                GUISoundManager.GetSingleton().PlayFailure();
            }

            return false;
        }

        /// <summary>
        /// An ordinary block in the marker cell takes priority over a sub-construct there. For a
        /// sub-construct only the item is taken; its rotation is not copied.
        /// </summary>
        private bool SwapBlockComplex()
        {
            Block blockViaLocalPosition = C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
            SubConstruct subConstructableViaLocalPosition = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(_markerLocalPosition);
            if (blockViaLocalPosition != null)
            {
                if (InventoryGUI.Instance.SetToItemNumber(blockViaLocalPosition.item, this))
                {
                    _buildLocalRotation = blockViaLocalPosition.LocalRotation;
                    GUISoundManager.GetSingleton().PlayBeep();
                    return true;
                }

                GUISoundManager.GetSingleton().PlayFailure();
            }
            else if (subConstructableViaLocalPosition != null)
            {
                if (InventoryGUI.Instance.SetToItemNumber(subConstructableViaLocalPosition.Item, this))
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    return true;
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Snaps the build rotation to the axis of C closest to where the camera looks, and shows
        /// it on the marker straight away.
        /// </summary>
        public bool LockRotation()
        {
            _buildLocalRotation = CalculateRotation(i_All_Movement.GetCamTransform().forward, C.GameObject.myTransform);
            visual.localRotation = _buildLocalRotation;
            return true;
        }

        /// <summary>
        /// Toggles shrunken block meshes on the main construct; DoBuildModeComplex and
        /// DrawIndicators then use the smaller 0.4 scale.
        /// </summary>
        public bool ShrinkBlocks()
        {
            C.Main.ChunkControls.ToggleShrink();
            return true;
        }

        public bool IsShrunk()// Will be issues because the server cannot do this because it is set for each local client
        {
            return C.Main.ChunkControls.ShrinkMeshes;
        }

        public bool ToggleView()
        {
            C.Main.ChunkControls.ToggleSpecialView();
            return true;
        }

        /// <summary>
        /// The visual is briefly turned to the camera-derived rotation so the mirror can take its
        /// plane from that rotation, then restored to the build rotation.
        /// </summary>
        public bool PlaceMirror()
        {
            Quaternion rotation = CalculateRotation(i_All_Movement.GetCamTransform().forward, C.GameObject.myTransform);
            visual.localRotation = rotation;

            buildMarker.mirror.ChangeMirrorMode(rotation);

            visual.localRotation = _buildLocalRotation;
            return true;
        }

        public void PlaceMirrorCentral()
        {
            buildMarker.mirror.SetMirrorCentral();
        }

        /// <summary>
        /// Needs the tutorial permission for filling and a board section that allows building. The
        /// fill is then applied from the marker cell with the current item, rotation, colour and
        /// mirror settings, and with no fill plane.
        /// </summary>
        public bool RequestFill()
        {
            if (TutorialSettings.AvailabilityOf.This(Operation.DesignerControlFillFromAnywhere))
            {
                if (CanBuildBlocks())
                {
                    new FillCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info, MirrorPlane.none).Apply();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Tab turns direction keys into rotation input, blocks marker movement and adds a 180
        /// degree roll in CalculateRotation.
        /// </summary>
        public bool TabHeld(bool b)
        {
            tabHeld = b;
            return true;
        }

        /// <summary>
        /// Shift turns a remove click into replacing the block with the current item.
        /// </summary>
        public bool ShiftHeld(bool b)
        {
            shiftHeld = b;
            return true;
        }

        /// <summary>
        /// The direction history is updated before the tab check, so the analogue-to-button
        /// conversion keeps up even while movement is being handled instead. A rotation is applied
        /// only when an axis that was pressed on the previous call is released: a z press gives no
        /// change on the first call, and on the release call, with the camera facing the
        /// construct's forward, it gives Euler(90,0,0).
        /// </summary>
        public void OrientationKeyPressed(Vector3 directionVector)
        {
            if (buildMode != enumBuildMode.active || C == null || C.Destroyed || buildMarker==null)
            {
                return;
            }

            Vector3 processedVectorDirection = Aux.AnalogueToButton(directionVector, lastDirOrientation, historicDirOrientation);
            historicDirOrientation = lastDirOrientation;
            lastDirOrientation = directionVector;

            if (!tabHeld)
            {
                return;
            }

            Vector3 change = GetMarkerRotationChange(processedVectorDirection, downLastFrame);
            // The change is multiplied on the left, so it turns the current orientation about C's
            // own axes rather than the block's axes.
            _buildLocalRotation = Quaternion.Euler(change) * _buildLocalRotation;

            // Records the sign of each axis for the next call, because GetMarkerRotationChange
            // reacts to an axis that was down last time and is zero now.
            if (processedVectorDirection.z > 0)
                downLastFrame.z = 1;
            if (processedVectorDirection.z < 0)
                downLastFrame.z = -1;
            if (processedVectorDirection.z == 0)
                downLastFrame.z = 0;

            if (processedVectorDirection.y > 0)
                downLastFrame.y = 1;
            if (processedVectorDirection.y < 0)
                downLastFrame.y = -1;
            if (processedVectorDirection.y == 0)
                downLastFrame.y = 0;

            if (processedVectorDirection.x > 0)
                downLastFrame.x = 1;
            if (processedVectorDirection.x < 0)
                downLastFrame.x = -1;
            if (processedVectorDirection.x == 0)
                downLastFrame.x = 0;
        }

        /// <summary>
        /// Camera facing is snapped to a horizontal axis of C, so pitch and roll turns come out
        /// relative to where the player looks. Checks run in order z release, x release, y release,
        /// and only the first match is returned. An x release always yaws by plus or minus 90
        /// whatever the camera faces. With no release, the result is zero.
        /// </summary>
        public Vector3 GetMarkerRotationChange(Vector3 dir, Vector3 downLastFrame)
        {
            Vector3 camFacing = RoundVector(i_All_Movement.GetCamTransform().forward, true);

            if (dir.z == 0)
                if (downLastFrame.z > 0)
                    if (camFacing == Vector3.forward)
                        return new Vector3(90, 0, 0);
                    else if (camFacing == Vector3.back)
                        return new Vector3(-90, 0, 0);
                    else if (camFacing == Vector3.right)
                        return new Vector3(0, 0, -90);
                    else if (camFacing == Vector3.left)
                        return new Vector3(0, 0, 90);

            if (dir.z == 0)
                if (downLastFrame.z < 0)
                    if (camFacing == Vector3.forward)
                        return new Vector3( -90, 0, 0);
                    else if (camFacing == Vector3.back)
                        return new Vector3( 90, 0, 0);
                    else if (camFacing == Vector3.right)
                        return new Vector3( 0, 0, 90);
                    else if (camFacing == Vector3.left)
                        return new Vector3( 0, 0, -90);


            if (dir.x == 0)
                if (downLastFrame.x > 0)
                        return new Vector3(0, 90, 0);
            if (dir.x == 0)
                if (downLastFrame.x < 0)
                        return new Vector3(0, -90, 0);

            if (dir.y == 0 )
                if (downLastFrame.y > 0)
                    if (camFacing == Vector3.forward)
                        return new Vector3(0, 0, 90);
                    else if (camFacing == Vector3.back)
                        return new Vector3(0, 0, -90);
                    else if (camFacing == Vector3.right)
                        return new Vector3(90, 0, 0);
                    else if (camFacing == Vector3.left)
                        return new Vector3(-90, 0, 0);

            if (dir.y == 0)
                if (downLastFrame.y < 0)
                    if (camFacing == Vector3.forward)
                        return new Vector3( 0, 0, -90);
                    else if (camFacing == Vector3.back)
                        return new Vector3( 0, 0, 90);
                    else if (camFacing == Vector3.right)
                        return new Vector3( -90, 0, 0);
                    else if (camFacing == Vector3.left)
                        return new Vector3( 90, 0, 0);
            
            return Vector3.zero;
                

        }       

        /// <summary>
        /// Works only in complex mode while actively building, and not while tab is held. A press
        /// that is released within five calls counts as a tap and jumps exactly one cell from the
        /// rounded start position. A longer hold moves the marker continuously by stepSize on each
        /// call, one axis at a time.
        /// </summary>
        public void MovementKeyPressed(int upDownAxis, Vector3 directionVector)
        {
            if (buildMode != enumBuildMode.active || C == null || C.Destroyed || buildMarker == null)
            {
                return;
            }
            if (_options.SimpleBuildMode)
                return;

            Vector3 processedVectorDirection = Aux.AnalogueToButton(directionVector, lastDirMovement, historicDirMovement);
            historicDirMovement = lastDirMovement;
            lastDirMovement = directionVector;

            if (tabHeld)
            {
                return;
            }

            bool stepForward = false, stepBack = false, stepRight = false, stepLeft = false, stepUp = false, stepDown = false;
            // Maximum number of held calls still counted as a tap. At the sixth held call the
            // release no longer jumps, and the marker has been moving continuously since the
            // first.
            var maxTapFrames = 5;

            if (processedVectorDirection.z > 0)
            {
                // Clamping at zero resets a count left over from the opposite direction. For
                // example, after holding back to -3, pressing forward starts at 0, records the
                // start position and then counts 1.
                holdDuration.z = Mathf.Max(0, holdDuration.z);
                if (holdDuration.z == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.z++;
            }
            else if (processedVectorDirection.z < 0)
            {
                holdDuration.z = Mathf.Min(0, holdDuration.z);
                if (holdDuration.z == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.z--;
            }
            else
            {
                // A tap counts only when all direction input is released. Letting go of one axis
                // while another is still held clears the count without jumping.
                if (processedVectorDirection == Vector3.zero)
                {
                    if (holdDuration.z > 0 && holdDuration.z <= maxTapFrames)
                    {
                        stepForward = true;
                    }
                    if (holdDuration.z < 0 && holdDuration.z >= -maxTapFrames)
                    {
                        stepBack = true;
                    }
                }
                holdDuration.z = 0;
            }

            // Up and down come in as a separate -1, 0 or 1 axis rather than as part of the
            // direction vector, but follow the same tap and hold rules.
            if (upDownAxis == 1)
            {
                holdDuration.y = Mathf.Max(0, holdDuration.y);
                if (holdDuration.y == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.y++;
            }
            else if (upDownAxis == -1)
            {
                holdDuration.y = Mathf.Min(0, holdDuration.y);
                if (holdDuration.y == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.y--;
            }
            else
            {
                if (processedVectorDirection == Vector3.zero)
                {
                    if (holdDuration.y > 0 && holdDuration.y <= maxTapFrames)
                    {
                        stepUp = true;
                    }
                    if (holdDuration.y < 0 && holdDuration.y >= -maxTapFrames)
                    {
                        stepDown = true;
                    }
                }
                holdDuration.y = 0;
            }

            if (processedVectorDirection.x > 0)
            {
                holdDuration.x = Mathf.Max(0, holdDuration.x);
                if (holdDuration.x == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.x++;
            }
            else if (processedVectorDirection.x < 0)
            {
                holdDuration.x = Mathf.Min(0, holdDuration.x);
                if (holdDuration.x == 0)
                    lpWhenStartedHold = buildMarker.transform.localPosition;
                holdDuration.x--;
            }
            else
            {
                if (processedVectorDirection == Vector3.zero)
                {
                    if (holdDuration.x > 0 && holdDuration.x <= maxTapFrames)
                    {
                        stepRight = true;
                    }
                    if (holdDuration.x < 0 && holdDuration.x >= -maxTapFrames)
                    {
                        stepLeft = true;
                    }
                }
                holdDuration.x = 0;
            }


            Transform cam = i_All_Movement.GetCamTransform();
            Vector3 camforward = cam.forward;
            Vector3 camright = cam.right;
            Vector3 camup = cam.up;
            // After a tap jump, continuous stepping is held off: the counter is set to 8 and
            // decremented on each later call, so the next 7 calls return early.
            int offsetFromJump = 8;

            if (stepForward)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    // The three control modes choose the jump axis differently. CameraFacing uses
                    // the camera direction, CameraFacing2 the camera direction flattened into C's
                    // horizontal plane, and the remaining mode C's own axes. Each is snapped to
                    // one unit axis of C by RoundVector.
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(camforward);
                }
                else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(camforward, true);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(C.GameObject.myTransform.forward);
                }
                jumpedLastFrame = offsetFromJump;
                
            }
            else if (stepBack)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-camforward);
                }
                else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-camforward, true);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-C.GameObject.myTransform.forward);
                }
                jumpedLastFrame = offsetFromJump;
            }
            else if (stepRight)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(camright);
                }
                else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(camright, true);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(C.GameObject.myTransform.right);
                }
                jumpedLastFrame = offsetFromJump;
            }
            else if (stepLeft)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-camright);
                }
                else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-camright, true);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-C.GameObject.myTransform.right);
                }
                jumpedLastFrame = offsetFromJump;

            }
            else if (stepUp)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    // Vertical jumps follow the camera's up only in CameraFacing. Every other mode
                    // uses C's up, because a flattened up vector would have no length.
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector (camup);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(C.GameObject.myTransform.up);
                }
                jumpedLastFrame = offsetFromJump;
            }
            else if (stepDown)
            {
                if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-camup);
                }
                else
                {
                    buildMarker.transform.localPosition = lpWhenStartedHold.Round() + RoundVector(-C.GameObject.myTransform.up);
                }
                jumpedLastFrame = offsetFromJump;
            }
            else
            {
                // No tap this call, so continuous movement runs once the post-jump hold-off has
                // counted down.
                jumpedLastFrame--;
                if (jumpedLastFrame > 0)
                {
                    return;
                }

                // With a threshold of 0, any nonzero processed input moves the marker. Axes are
                // checked z first, then x, then vertical, so only one axis moves per call.
                float threshold = 0f;
                if (processedVectorDirection.z > threshold)
                {
                    if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                    {
                        Step(RoundVector(camforward));
                    }
                    else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                    {
                        Step(RoundVector(camforward, true));
                    }
                    else
                    {
                        Step(RoundVector(C.myTransform.forward));
                    }
                }
                else if (processedVectorDirection.z < -threshold)
                {
                    if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                    {
                        Step(RoundVector(-camforward));
                    }
                    else if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing2)
                    {
                        Step(RoundVector(-camforward, true));
                    }
                    else
                    {
                        Step(RoundVector(-C.myTransform.forward));
                    }
                }
                else if (processedVectorDirection.x < -threshold)
                {
                    // Sideways steps use the unflattened camera right in both camera modes and C's
                    // right only in VehicleFacing.
                    if (_options.BuildMarkerControlMode != enumBuildMarkerControlMode.VehicleFacing)
                    {
                        Step(RoundVector(-camright));
                    }
                    else
                    {
                        Step(RoundVector(-C.myTransform.right));
                    }
                }
                else if (processedVectorDirection.x > threshold)
                {
                    if (_options.BuildMarkerControlMode != enumBuildMarkerControlMode.VehicleFacing)
                    {
                        Step(RoundVector(camright));
                    }
                    else
                    {
                        Step(RoundVector(C.myTransform.right));
                    }
                }
                else if (upDownAxis == 1)
                {
                    if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                    {
                        Step(RoundVector(camup));
                    }
                    else
                    {
                        Step(RoundVector(C.myTransform.up));
                    }
                }
                else if (upDownAxis == -1)
                {
                    if (_options.BuildMarkerControlMode == enumBuildMarkerControlMode.CameraFacing)
                    {
                        Step(RoundVector(-camup));
                    }
                    else
                    {
                        Step(RoundVector(-C.myTransform.up));
                    }
                }
                else
                {
                    // With no input the marker is pulled 30 percent of the way toward the nearest
                    // cell on every call. For example, x at 2.4 goes to 2.28, then 2.196, closing
                    // in on 2.
                    StabiliseOtherDimension(Vector3.zero);
                }
            }
        }

        /// <summary>
        /// Only vehicles can be frozen, and only when the instance header allows it. A frozen
        /// vehicle is unfrozen, a normal one frozen, and a vehicle in any other state is left
        /// alone. The change goes through the sync service.
        /// </summary>
        public void ToggleFreeze()
        {
            if (InstanceSpecification.i.Header.AreVehiclesFreezable())
            {
                AllConstruct constructOnCursor = C;
                if (constructOnCursor != null)
                {
                    MainConstruct temp = constructOnCursor.Main;
                    if (temp.GetConstructableType() == enumConstructableTypes.vehicle)
                    {
                        if (temp.State == enumConstructableState.frozen)
                        {
                            ConstructableChangeSync.Instance.FreezeVehicle(temp, false);
                        }
                        else if (temp.State == enumConstructableState.normal)
                        {
                            ConstructableChangeSync.Instance.FreezeVehicle(temp, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// False for any construct that is not a vehicle and for vehicle states other than frozen
        /// and normal.
        /// </summary>
        public bool IsFrozen()
        {
            if (C != null)
            {
                MainConstruct temp = C.Main;
                if (temp.GetConstructableType() == enumConstructableTypes.vehicle)
                {
                    if (temp.State == enumConstructableState.frozen)
                    {
                        return true;
                    }

                    if (temp.State == enumConstructableState.normal)
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Before any other check, the construct is told it is being built on and the HUD gets the
        /// active flag, even while input is disabled. Clicks, area erase, undo/redo and the thrust
        /// display run only while game controls are enabled and the mode is active, not while the
        /// inventory is open.
        /// </summary>
        public void RunUpdate()
        {
            MainConstruct cc = GetCC(); 
            if (cc != null && !cc.Destroyed)
            {
                cc.ConnectionRules.WeAreBeingBuiltOn();
            }

            i_cBuild_HUD.SetBuildMode(buildMode == enumBuildMode.active);

            if (Get.UserInput.AllGameControlsEnabled)
            {
                if (buildMode != enumBuildMode.active)
                {
                    return;
                }

                if (_options.SimpleBuildMode)
                {
                    SimpleRunUpdate();
                }
                else
                {
                    ComplexRunUpdate();
                }

                if (_keyMap.IsKey(KeyInputsFtd.EraseArea))
                {
                    EraseBlockGroup();
                }

                CheckUndoRedo();

                if (_displayThrust)
                {
                    // The predicate lets the thrust display check each frame that this construct
                    // is still the one being built on and that the display is still wanted.
                    ThrustDisplayer.Instance.Display(C.Main, t => C == t && buildMode == enumBuildMode.active && _displayThrust);
                }
            }
        }

        /// <summary>
        /// Draws placement indicators only while a construct and a live marker exist, after the
        /// frame's movement has settled.
        /// </summary>
        public void RunLateUpdate()
        {
            if (C == null || !buildMarker)
            {
                return;
            }
            DrawIndicators();
        }

        public void ForceDisplayToggle()
        {
            _displayThrust = !_displayThrust;
        }
        #endregion

        /// <summary>
        /// The hold-toggle key turns on hold-to-place from the current marker state: add, paint and
        /// unaffordable all give place, remove gives remove, and any other state leaves it idle.
        /// Pressing the key again turns it off. A click only runs while it is idle; while it is on,
        /// RunFixedUpdate acts on each tick.
        /// </summary>
        private void ComplexRunUpdate()
        {
            if (_keyMap.IsKey(KeyInputsFtd.BuildToggleHoldMode))
            {
                if (H2P == enumH2P.idle)
                {
                    if (addRemove == enumAddRemove.add)
                    {
                        H2P = enumH2P.place;
                    }
                    else if (addRemove == enumAddRemove.remove)
                    {
                        H2P = enumH2P.remove;
                    }
                    else if (addRemove == enumAddRemove.paint)
                    {
                        H2P = enumH2P.place;
                    }
                    else if (addRemove == enumAddRemove.cannotAfford)
                    {
                        H2P = enumH2P.place;
                    }
                }
                else
                {
                    H2P = enumH2P.idle;
                }
            }
            else
            {
                if (H2P != enumH2P.idle) //incase player manually changes mode?
                {
                    // Hold-to-place works only for items and paint, so switching to prefab or
                    // sub-object mode turns it off.
                    if (BuildingWith.Mode != BuildingWithMode.Item && BuildingWith.Mode != BuildingWithMode.Paint)
                    {
                        H2P = enumH2P.idle;
                    }
                }
            }
            if (H2P != enumH2P.idle)
            {
                return;
            }

            CheckForDoubleTap();

            if (BuildingWith.Mode == BuildingWithMode.Prefab)
            {
                // A prefab is placed or captured once per left click; there is no mimic or contour
                // update in this mode.
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    PerformPrefabOperation();
                }
            }
            else
            {
                // Finds mimic blocks within 2.1 units of the marker's world position and marks the
                // decoration contour at the marker cell, for the special views.
                Mimic.LocateMimicsInRange(C.Main, C.SafeLocalToGlobal((Vector3)_markerLocalPosition), 2.1f);
                RunMimicView();

                C.Decorations.LocateMeshContour(_markerLocalPosition, false);

                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    // DoBuildMode refreshes addRemove just before it is read, because the last
                    // refresh came from the previous fixed tick. Both counters then restart at the
                    // warm-up value so the hold-repeat path does not fire again right after this
                    // click.
                    DoBuildMode();
                    rcCount = countWarmUp;
                    lcCount = countWarmUp;

                    if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                    {
                        if (InstantiateBlock())
                        {
                            // After a successful placement the marker steps away from the camera
                            // by the item's size along that axis, ready for the next block in
                            // line.
                            CalculateStepDirectionAndDistance(1);
                        }
                    }
                    else
                    {
                        // Shift over a red (occupied) cell replaces the block with the current
                        // item and rotation after a cost check, then steps the marker on in the
                        // same way as a placement.
                        if (shiftHeld && addRemove == enumAddRemove.remove)
                        {
                            if (BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                            {
                                ReplaceBlockCommand cmd = new ReplaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                                cmd.Apply();
                                if (cmd.Success)
                                {
                                    CalculateStepDirectionAndDistance(1);
                                }
                            }
                        }
                        else
                        {
                            // Removal on left click happens only when the mouse setting is
                            // LeftClick. The marker then steps one cell further from the camera.
                            if ((addRemove == enumAddRemove.remove || addRemove == enumAddRemove.cannotAfford) && _options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                            {
                                var removeBlockCommand = new RemoveBlockCommand(C, _markerLocalPosition, buildMarker.mirror.Info);
                                removeBlockCommand.Apply();
                                if (removeBlockCommand.Success && buildMode != enumBuildMode.inactive)
                                {
                                    Step(RoundVector(i_All_Movement.GetCamTransform().forward), 1);
                                }
                            }
                        }
                    }
                }
                else

                if (UnityEngine.Input.GetMouseButtonDown(1))
                {
                    DoBuildMode();

                    rcCount = countWarmUp;
                    lcCount = countWarmUp;

                    if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                    {
                        // Right-click placement happens only under the LeftClick setting. Its step
                        // runs toward the camera.
                        if (_options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                            if (InstantiateBlock())
                            {
                                CalculateStepDirectionAndDistance(-1);
                            }
                    }
                    else
                    {
                        if (shiftHeld && addRemove == enumAddRemove.remove)
                        {
                            if (BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                            {
                                ReplaceBlockCommand cmd = new ReplaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                                cmd.Apply();
                                if (cmd.Success)
                                {
                                    CalculateStepDirectionAndDistance(-1);
                                }
                            }
                        }
                        else
                        {
                            // Right-click removal happens under either mouse setting. With either
                            // setting the marker then steps one cell back toward the camera.
                            if (addRemove == enumAddRemove.remove || addRemove == enumAddRemove.cannotAfford)
                            {
                                var removeBlockCommand = new RemoveBlockCommand(C, _markerLocalPosition, buildMarker.mirror.Info);
                                removeBlockCommand.Apply();
                                if (removeBlockCommand.Success && buildMode != enumBuildMode.inactive)
                                {
                                    if (_options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                                    {
                                        Step(RoundVector(-i_All_Movement.GetCamTransform().forward), 1);
                                    }
                                    else
                                    {
                                        Step(RoundVector(-i_All_Movement.GetCamTransform().forward), 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only in the mimics special view. Every mimic on the construct being built gets a yellow
        /// circle and every decoration tether point a cyan one. The circle normal turns once per
        /// second, from Time.time times 360 degrees.
        /// </summary>
        private void RunMimicView()
        {
            AllConstruct c = GetC();
            if (c != null)
            {
                if (c.Main.ChunkControlsRestricted.GetSpecialView() == SpecialBuildView.Mimics)
                {
                    float radius = 0.15f;
                    IVectorLineWrapper lines = VectorLines.i.Current;
                    Vector3 normal = (Quaternion.Euler(0f, Time.time * 360 % 360, 0f) * Vector3.forward);

                    foreach (Mimic mimic in c.Main.BlockTypeStorage.MimicStore.Blocks)
                    {
                        if (mimic.GetConstructableOrSubConstructable() == c)
                        {
                            lines.Circle(mimic.GameWorldPosition, radius, Color.yellow, normal, 2f, 4);
                        }
                    }

                    foreach (Decoration dec in c.Decorations.DecorationList)
                    {
                        lines.Circle(c.SafeLocalToGlobal((Vector3)dec.TetherPoint.Us), radius, Color.cyan, normal, 2f, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Works out whether undo/redo counts as in battle. In adventure that means damage less
        /// than 30 seconds ago; elsewhere, outside the single-player designer, it means an active
        /// battle; in the designer it is never. Undo wins if both keys are pressed in the same
        /// frame. When undo/redo is blocked, a key press gives a failure sound and an info message.
        /// Any exception is logged on screen instead of escaping the update.
        /// </summary>
        private void CheckUndoRedo()
        {
            try
            {
                bool undoPressed = _keyMap.IsKey(KeyInputsFtd.Undo);
                bool redoPressed = _keyMap.IsKey(KeyInputsFtd.Redo);
            
                if (isAdventure)
                    isInBattle = C.Main.LastDamageTime.Since < 30f;//we wait 30s until we allow
                else if (!isSPDesigner)
                    isInBattle = BattleOrchestrator.Active;
                else
                    isInBattle = false;
            
                if (IsUndoRedoEnabled())
                {
                    if (undoPressed)
                    {
                        if (CanBuildBlocks())
                        {
                            UndoRedo.Undo();
                        }
                    }
                    else
                    if (redoPressed)
                    {
                        if (CanBuildBlocks())
                        {
                            UndoRedo.Redo();
                        }
                    }
                }
                else
                {
                    if ((undoPressed || redoPressed))
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                        // The label comes from the first case that matches, with "??" if none
                        // does.
                        string text = "??";
                        if (!isSPDesigner && isInBattle)
                            text = _locFile.Get("String_Battle", "battle");
                        else if (isAdventure && isInBattle)
                            text = _locFile.Get("String_AdventureBattle", "adventure battle (less than 30 seconds after last damage)");
            
                        InfoStore.Add(_locFile.Format("Info_Undo/RedoDisabledIn", "Undo/Redo disabled in {0}", text));
                    }
                }
            }
            catch (Exception ex)
            {

                AdvLogger.LogException("Caught exception", ex, LogOptions.InGameScreenMessage);
            }
        }

        /// <summary>
        /// Simple mode has no marker movement keys: the camera is parented to the construct each
        /// frame and the target comes from the camera raycast. Left click places, paints or runs
        /// the prefab action; with shift and a block item it replaces the hit block. Right click
        /// removes the hit block unless painting. There is no hold-to-repeat, because
        /// RunFixedUpdate returns before that part in simple mode.
        /// </summary>
        public void SimpleRunUpdate()
        {
            if (C == null || C.Destroyed)
                return;

            Transform cam = i_All_Movement.GetCamTransform();
            cam.parent = C.myTransform;

            if (BPlacingOn != null && !BPlacingOn.IsDeleted)
            {
                Mimic.LocateMimicsInRange(C.Main, BPlacingOn.GameWorldPosition, 2.1f);
                C.Decorations.LocateMeshContour(BPlacingOn.LocalPosition, true);
            }           

            RunMimicView();

            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                if (BuildingWith.Mode == BuildingWithMode.Prefab)
                {
                    PerformPrefabOperation();
                }
                else if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                {
                    if (shiftHeld)
                    {
                        if (BuildingWith.Item.ItemType == enumItemType.block)
                        {
                            if (BPlacingOn != null && !BPlacingOn.IsDeleted)
                            {
                                ReplaceBlockCommand cmd = new ReplaceBlockCommand(
                                    C,
                                    BPlacingOn.LocalPosition,
                                    _buildLocalRotation,
                                    BuildingWith.Item,
                                    _colorIndex,
                                    buildMarker.mirror.Info);
                                cmd.Apply();
                            }
                        }
                    }
                    else
                    {
                        InstantiateBlock();
                    }
                }
            }
            else if (UnityEngine.Input.GetMouseButtonDown(1))
            {
                if (addRemove != enumAddRemove.paint)
                {
                    if (BPlacingOn != null && !BPlacingOn.IsDeleted)
                    {
                        RemoveBlockCommand removeBlockCommand = new RemoveBlockCommand(
                            C,
                            BPlacingOn.LocalPosition,
                            buildMarker.mirror.Info);
                        removeBlockCommand.Apply();
                    }
                }
            }
        }

        /// <summary>
        /// Cycles None, Heat, Visible, Radar, PassiveRadar, Sonar, PassiveSonar, WirelessSnoop and
        /// back to None.
        /// </summary>
        public void ToggleDetectionView()
        {
            if (DetectionView == DetectionView.None)
                DetectionView = DetectionView.Heat;
            else if (DetectionView == DetectionView.Heat)
                DetectionView = DetectionView.Visible;
            else if (DetectionView == DetectionView.Visible)
                DetectionView = DetectionView.Radar;
            else if (DetectionView == DetectionView.Radar)
                DetectionView = DetectionView.PassiveRadar;
            else if (DetectionView == DetectionView.PassiveRadar)
                DetectionView = DetectionView.Sonar;
            else if (DetectionView == DetectionView.Sonar)
                DetectionView = DetectionView.PassiveSonar;
            else if (DetectionView == DetectionView.PassiveSonar)
                DetectionView = DetectionView.WirelessSnoop;
            else if (DetectionView == DetectionView.WirelessSnoop)
                DetectionView = DetectionView.None;
        }

        /// <summary>
        /// Runs once per fixed tick. With a UI open or while not actively building, it only resets
        /// the repeat counters. Otherwise it rebuilds the detection view and refreshes the marker.
        /// In complex mode it then runs either hold-to-place or the hold-to-repeat mouse actions.
        /// </summary>
        public void RunFixedUpdate()
        {
            if (Get.UserInput.UiOpen ||
                !(buildMode == enumBuildMode.active))
            {
                rcCount = countWarmUp; //fire straight away after inputs return
                lcCount = countWarmUp;
                return;
            }

            if (DetectionView == DetectionView.Heat)
            {
                // A new viewer is built on every tick with a 2 degree angular step. The None case
                // clears it.
                CardiodViewer = new HeatCardoidView(C.Main)  {AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.Visible)
            {
                CardiodViewer = new VisibleCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.Radar)
            {
                CardiodViewer = new RadarCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.PassiveRadar)
            {
                CardiodViewer = new PassiveRadarCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.Sonar)
            {
                CardiodViewer = new SonarCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.PassiveSonar)
            {
                CardiodViewer = new PassiveSonarCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else if (DetectionView == DetectionView.WirelessSnoop)
            {
                CardiodViewer = new WirelessSnoopCardiodView(C.Main){AngularStep = 2 };
                CardiodViewer.DrawCardiod();
            }
            else
            {
                CardiodViewer = null;
            }

            DoBuildMode();//important - the HUD relies on this for updating the name of blocks

            if (_options.SimpleBuildMode)
            {
                return;
            }

            // With game controls disabled the counters are held at the warm-up value, so nothing
            // repeats until input returns.
            if (!Get.UserInput.AllGameControlsEnabled)
            {
                rcCount = countWarmUp;
                lcCount = countWarmUp;
            }
            else if (H2P != enumH2P.idle)
            {
                #region H2P
                PerformHoldToPlace();
                #endregion
            }
            else if (BuildingWith.Mode == BuildingWithMode.Prefab)
            {
                // Prefabs never auto-repeat while a button is held.
                return;
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                lcCount++;
                rcCount = countWarmUp;
                
                // The threshold shrinks as HoldToBuildSpeed grows: a speed of 2 makes it 5 ticks
                // instead of 10. Once it fires, the counter restarts from 0 rather than the
                // warm-up value, so later repeats come faster than the first.
                if (lcCount >= Mathf.CeilToInt(countToPlace / _options.HoldToBuildSpeed))
                {
                    lcCount = 0;

                    if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                    {
                        if (InstantiateBlock()) //old option for controlling position
                        {
                            CalculateStepDirectionAndDistance(1);
                        }
                    }
                    else
                    {
                        if (shiftHeld && addRemove == enumAddRemove.remove)
                        {
                            if (BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                            {
                                ReplaceBlockCommand cmd = new ReplaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                                cmd.Apply();
                                if (cmd.Success)
                                {
                                    CalculateStepDirectionAndDistance(1);
                                }
                            }
                        }
                        else
                        {
                            // Held-left removal happens only under the LeftClick setting. The
                            // marker steps on only if the marker was red or gray and the removal
                            // succeeded.
                            if (_options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                            {
                                var removeBlockCommand = new RemoveBlockCommand(C, _markerLocalPosition, buildMarker.mirror.Info);
                                removeBlockCommand.Apply();
                                if ((addRemove == enumAddRemove.remove || addRemove == enumAddRemove.cannotAfford) && removeBlockCommand.Success)
                                {
                                    Step(RoundVector(i_All_Movement.GetCamTransform().forward), 1);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (UnityEngine.Input.GetMouseButton(1))
                {
                    rcCount++;
                    lcCount = countWarmUp;
                    if ((rcCount >= Mathf.CeilToInt(countToPlace / _options.HoldToBuildSpeed)))
                    {
                        rcCount = 0;

                        if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                        {
                            // Held-right placement, like a right click, happens only under the
                            // LeftClick setting.
                            if (_options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                                if (InstantiateBlock())
                                {
                                    CalculateStepDirectionAndDistance(-1);
                                }
                        }
                        else
                        {
                            if (shiftHeld && addRemove == enumAddRemove.remove)
                            {
                                if (BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                                {
                                    ReplaceBlockCommand cmd = new ReplaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                                    cmd.Apply();
                                    if (cmd.Success)
                                    {
                                        CalculateStepDirectionAndDistance(-1);
                                    }
                                }
                            }
                            else
                            {
                                // Held-right removal runs under either mouse setting and steps
                                // back toward the camera on success.
                                var removeBlockCommand = new RemoveBlockCommand(C, _markerLocalPosition, buildMarker.mirror.Info);
                                removeBlockCommand.Apply();
                                if ((addRemove == enumAddRemove.remove || addRemove == enumAddRemove.cannotAfford) && removeBlockCommand.Success)
                                {
                                    if (_options.BuildMouseButtons == enumBuildMouseButtons.LeftClick)
                                    {
                                        Step(RoundVector(-i_All_Movement.GetCamTransform().forward), 1);
                                    }
                                    else
                                    {
                                        Step(RoundVector(-i_All_Movement.GetCamTransform().forward), 1);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    rcCount = countWarmUp;//firstime press needs to insta trigger
                    lcCount = countWarmUp;
                }
            }
        }

        #region General Support

        public Vector3i GetBuildMarkerLocalPosition()
        {
            return _markerLocalPosition;
        }
    
        /// <summary>
        /// In simple mode this is the hit block's cell, or zero when nothing has been hit. A real
        /// block at the origin gives the same value.
        /// </summary>
        public Vector3i GetHoveredBlockPosition()
        {
            if (_options.SimpleBuildMode)
            {
                if (BPlacingOn != null)
                {
                    return BPlacingOn.LocalPosition;
                }

                return Vector3i.zero;
            }

            return GetBuildMarkerLocalPosition();
        }
    
        public AllConstruct GetC()
        {
            return C;
        }
    
        public MainConstruct GetCC()
        {
            return C?.Main;
        }
    
        /// <summary>
        /// Turns on the HUD mouse display and hands this object to its build-mode mouse functions.
        /// </summary>
        public void SendItemMouseInfoToHud()
        {
            HUD.HUD.ShowMouseNow = true;
            HUD.HUD.MouseFunctions.BuildMode(this);
        }
    
        /// <summary>
        /// Acts only when the marker is within 0.3 units of a grid cell, so a marker gliding
        /// through cells fires about once per cell. For example, x at 4.2 is 0.2 from 4 and acts,
        /// while x at 4.6 is 0.4 from 5 and is skipped.
        /// </summary>
        public void PerformHoldToPlace()
        {
            Vector3 localPosition = buildMarker.transform.localPosition;
            Vector3 Rounded = Vectors.Round(localPosition);
            float distance = Vector3.Distance(localPosition, Rounded);
            if (distance > 0.3) return;
    
            if (H2P == enumH2P.place)
            {
                if (addRemove == enumAddRemove.add || addRemove == enumAddRemove.paint)
                {
                    InstantiateBlock();
                }
                else
                {
                    if (shiftHeld && addRemove == enumAddRemove.remove)
                    {
                        // The remove colour is set over a block or a sub-construct, so no block
                        // may be present here.
                        Block B = C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
    
                        // The replacement is skipped when the block already has the same item and
                        // rotation, so holding over finished blocks does not replace them again on
                        // every tick.
                        if (B != null && (B.item.ComponentId.RuntimeId != BuildingWith.Item.ComponentId.RuntimeId
                            || B.LocalRotation != _buildLocalRotation))
                        {
                            if (BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                            {
                                ReplaceBlockCommand cmd = new ReplaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                                cmd.Apply();
                            }
                        }
                    }
                }
            }
            else if (H2P == enumH2P.remove)
            {
                // Hold-remove only deletes while the marker shows red or gray, so passing over
                // empty cells does nothing.
                if (addRemove == enumAddRemove.remove || addRemove == enumAddRemove.cannotAfford)
                {
                    RemoveBlockCommand removeBlockCommand = new RemoveBlockCommand(C, _markerLocalPosition, buildMarker.mirror.Info);
                    removeBlockCommand.Apply();
                }
            }
        }
    
        /// <summary>
        /// From a sub-construct this goes straight to the main construct, not to an intermediate
        /// parent. It picks the main construct block closest to the sub-construct's active block.
        /// On a main construct it does nothing.
        /// </summary>
        public void PreviousC()
        {
            if (C.GetConstructableType() == enumConstructableTypes.subconstructable)
            {
                MainConstruct cc = GetCC();
                Block blockUnderNewCursorConfigurable = cc.AllBasicsRestricted.GetClosestBlockToGlobalPoint((C as SubConstruct).ActiveBlock.GameWorldPosition, false, 100f);
                if (blockUnderNewCursorConfigurable != null)
                {
                    SwapToBuildOnThis(blockUnderNewCursorConfigurable);
                }
            }
        }

        /// <summary>
        /// Moves building down to a sub-construct. When the marker overlaps a sub-construct block,
        /// that block is used; otherwise the next sub-construct in the main construct's list is
        /// used, wrapping round, or the first one when starting from the main construct.
        /// </summary>
        public void NextC()
        {
            if (AmITryingToBuildOnATurret())
            {
                if (_options.SimpleBuildMode)
                {
                    // Simple mode enters the sub-construct that owns the hit block. This only
                    // happens when C is that block's main construct.
                    if (BPlacingOn.MainConstruct == C
                        && BPlacingOn.SubConstruct != null)
                    {
                        SwapToBuildOnThis(BPlacingOn);
                    }

                    return;
                }

                List<SubConstruct> subConstructsBelowUs = new List<SubConstruct>();
                buildMarker.C.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructsBelowUs);
                Vector3 globalLP = buildMarker.C.AllBasicsRestricted.LocalToGlobal((Vector3)_markerLocalPosition);

                // Every sub-construct with a block at the marker's world point calls
                // SwapToBuildOnThis, so the last match in list order ends up as C.
                foreach (SubConstruct sc in subConstructsBelowUs)
                {
                    Vector3i localPosition = sc.AllBasicsRestricted.GlobalToLocalRounded(globalLP);
                    Block blockUnderNewCursorConfigurable = sc.AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);
                    if (blockUnderNewCursorConfigurable != null)
                    {
                        SwapToBuildOnThis(blockUnderNewCursorConfigurable);
                    }
                }
            }
            else
            {
                if (C.GetConstructableType() == enumConstructableTypes.subconstructable)
                {
                    MainConstruct cc = GetCC();
                    List<SubConstruct> subConstructsBelowUsAndIncludingUs = new List<SubConstruct>();
                    cc.Main.AllBasicsRestricted.GetSubConstructsBelowUsAndIncludingUs(subConstructsBelowUsAndIncludingUs);
                    bool next = false;
                    // Finds the current sub-construct and then the next entry that has an active
                    // block. Entries without one are skipped because next stays true.
                    foreach (SubConstruct sc in subConstructsBelowUsAndIncludingUs)
                    {
                        if (next)
                        {
                            if (sc.ActiveBlock != null)
                            {
                                SwapToBuildOnThis(sc.ActiveBlock);
                                return;
                            }
                        }
                        if (C == sc)
                        {
                            next = true;
                        }
                    }
                    // If the loop ends with next still true, the current one was last or nothing
                    // after it had an active block, so the search wraps to the first entry. For
                    // list [A, B, C]: from B it goes to C, and from C it wraps to A.
                    if (next)
                    {
                        SubConstruct sc = subConstructsBelowUsAndIncludingUs[0];
                        if (sc.ActiveBlock != null)
                        {
                            SwapToBuildOnThis(sc.ActiveBlock);
                        }
                    }
                }
                else
                {
                    MainConstruct cc = C.Main;
                    if (cc.AllBasicsRestricted.SubConstructList.Count > 0)
                    {
                        if (cc.AllBasicsRestricted.SubConstructList[0].ActiveBlock != null)
                        {
                            SwapToBuildOnThis(cc.AllBasicsRestricted.SubConstructList[0].ActiveBlock);
                        }
                    }
                }
            }
        }
    
        /// <summary>
        /// In simple mode: true when the hit block belongs to C and sits on a sub-construct, which
        /// is only possible while C is a main construct. In complex mode: true when any
        /// sub-construct below the marker's construct has a block at the marker's world point.
        /// </summary>
        public bool AmITryingToBuildOnATurret()
        {
            if (C != null )
            {
                if (_options.SimpleBuildMode)
                {
                    if (BPlacingOn != null
                        && BPlacingOn.MainConstruct == C
                        && BPlacingOn.SubConstruct != null)
                    {
                        return true;
                    }

                    return false;
                }

                List<SubConstruct> subConstructsBelowUs = new List<SubConstruct>();
                buildMarker.C.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructsBelowUs);
                Vector3 globalLP = buildMarker.C.AllBasicsRestricted.LocalToGlobal((Vector3)_markerLocalPosition);

                foreach (SubConstruct sc in subConstructsBelowUs)
                {
                    Vector3i localPosition = sc.AllBasicsRestricted.GlobalToLocalRounded(globalLP);
                    Block blockUnderNewCursorConfigurable = sc.AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);
                    if (blockUnderNewCursorConfigurable != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Result is true whenever a target block was found, because SetBlockColor always reports
        /// true. Simple mode mirrors around the hit block's cell; complex mode uses the mirror's
        /// own position for the marker.
        /// </summary>
        public bool PaintBlock(bool mirrorIt)
        {
            bool paintSuccessful = false;

            if (_options.SimpleBuildMode)
            {
                if (BPlacingOn != null)
                {
                    paintSuccessful = SetBlockColor(BPlacingOn, _colorIndex);
                }

                if (mirrorIt)
                {
                    if (BPlacingOn != null)
                    {
                        Vector3i mirroredLocalPos = (Vector3i)buildMarker.mirror.GetMirroredLocalPos((Vector3)BPlacingOn.LocalPosition);
                        Block mirroredBlock = C.AllBasicsRestricted.GetBlockViaLocalPosition(mirroredLocalPos);
        
                        if (mirroredBlock != null)
                        {
                            paintSuccessful = SetBlockColor(mirroredBlock, _colorIndex);
                        }
                    }
                }
                return paintSuccessful;
            }

            Block blockViaLocalPosition = C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
            if (blockViaLocalPosition != null)
            {
                paintSuccessful = SetBlockColor(blockViaLocalPosition, _colorIndex);
            }
        
            if (mirrorIt)
            {
                Vector3i mirroredLocalPos = (Vector3i)buildMarker.mirror.GetMirroredLocalPos();
        
                blockViaLocalPosition = C.AllBasicsRestricted.GetBlockViaLocalPosition(mirroredLocalPos);
        
                if (blockViaLocalPosition != null)
                {
                    paintSuccessful = SetBlockColor(blockViaLocalPosition, _colorIndex);
                }
            }

            return paintSuccessful;
        }
    
        /// <summary>
        /// Places according to the mode and returns true only for a painted block or a successful
        /// block placement. Callers step the marker only on true. Sub-object, sub-construct and
        /// new-construct placements always return false, so the marker stays where it is after
        /// them.
        /// </summary>
        public bool InstantiateBlock()
        {
            if (BuildingWith.Mode == BuildingWithMode.Paint)  
                return PaintBlock(buildMarker.mirror.Info.On);

            if (BuildingWith.Mode == BuildingWithMode.SubObject)
            {
                // Sub-objects can only be stacked while C is below the maximum stacking level;
                // otherwise the marker turns gray and a message is logged.
                if (C.StackingLevel < SubConstruct.MAX_STACKING_LEVEL)
                {
                    LoadSubConstructableWithMirror();
                }
                else
                {
                    ColorGray();
                    AdvLogger.LogInfo("You're trying to place a stacked SubConstruct over the max stacking level of {SubConstruct.MAX_STACKING_LEVEL}", LogOptions.InGameScreenMessage);
                }
                return false;
            }            

            // Resources are checked before any block or construct placement. An unaffordable item
            // turns the marker gray and places nothing.
            if (!BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
            {
                ColorGray();
                return false;
            }

            if (BuildingWith.Item.ItemType == enumItemType.block)
            {
                PlaceBlockCommand placeBlockCommand = new PlaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info);
                placeBlockCommand.Apply();
                return placeBlockCommand.Success;
            }

            if (BuildingWith.Item.ItemType == enumItemType.constructable || BuildingWith.Item.ItemType == enumItemType.subconstructable)
            {
                if (BuildingWith.Item.ItemType == enumItemType.subconstructable)
                {
                    if (C.StackingLevel < SubConstruct.MAX_STACKING_LEVEL)
                        new PlaceBlockCommand(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item, _colorIndex, buildMarker.mirror.Info).Apply();
                    else
                    {
                        ColorGray();
                        AdvLogger.LogError("Trying to place a SubConstruct over the max stacking level |(" + 25.ToString() + ")", LogOptions.FlashWindow | LogOptions.WriteToConsole);
                    }
                    return false;
                }
                if (BuildingWith.Item.ItemType == enumItemType.constructable)
                {
                    // A construct item starts a new construct at the marker's world position, with
                    // the visual's world rotation.
                    PlaceConstructable(buildMarker.transform.position, visual.rotation);
                    return false;
                }
            }

            return false;
        }
    
        public void ForceStopBuild()
        {
            StopBuildMode(StopBuildModeType.GameHasForcedAStop);
        }
    
        /// <summary>
        /// The first call creates the marker and caches its material and visual, which the Color*
        /// and size methods write to. Later calls switch the mirror off and bind the existing
        /// marker to the current C. Either way the marker then shows the current item mesh, prefab
        /// box or sub-object preview.
        /// </summary>
        public void PlaceBuildMarker()
        {
            if (buildMarker == null)
            {
                buildMarker = R_Gameplay.BuildMarker.InstantiateACopy();
                buildMarker.Setup(C);
                material = buildMarker.GetMaterial();
                visual = buildMarker.GetVisual();
            }
            else
            {
                buildMarker.mirror.TurnMirrorOff();
                buildMarker.Setup(C);
            }

            if (BuildingWith.Mode == BuildingWithMode.Item && BuildingWith.Item != null)
            {
                if (BuildingWith.Item.ExtraSettings.ViewMeshWhenPlacing && BuildingWith.Item.HasMesh())
                {
                    buildMarker.ChangeMesh(BuildingWith.Item.GetMesh());
                }
            }

            if (BuildingWith.Mode == BuildingWithMode.Prefab && BuildingWith.Prefab != null)
            {
                buildMarker.SetPrefabPlaceMesh();
                SetVisualSize();
                buildMarker.PlacePrefabVisuals(BuildingWith.Prefab.Blueprint);
            }
            else if (BuildingWith.Mode == BuildingWithMode.SubObject && BuildingWith.SubconstructableToLoad != null)
            {
                buildMarker.PlacePrefabVisuals(BuildingWith.SubconstructableToLoad.Blueprint);
            }
        }
    
        /// <summary>
        /// Casts 300 units from the camera against one construct. A hit is accepted only if the
        /// first block belongs to the construct itself, or to one of its sub-constructs; in the
        /// second case the ref argument is changed to that sub-construct. Every path releases the
        /// cast result.
        /// </summary>
        private Block RaycastToFindClosestBlock(ref AllConstruct construct)
        {
            Transform cam = i_All_Movement.GetCamTransform();
            _ourCaster.Setup(cam.position, cam.forward, 300f, 1, true);
            _ourCaster.ReturnLightBlocks = true;
            _ourCaster.IgnoreMeshes = false;
            GridCastReturn result = _ourCaster.OneConstruct((ICastableParent)construct);
            if (result.HitSomething)
            {
                GridCastHit firstHit = result.FirstHit;
                Block block = firstHit.BlockHit;
                if (block != null)
                {
                    if ((AllConstruct)block.GetConstructableOrSubConstructable() == construct)
                    {
                        result.FinishedWithForNow();
                        return block;
                    }
                    if (block.IsOnSubConstructable && block.MainConstruct == construct.iMain)
                    {
                        construct = (AllConstruct)block.SubConstruct;//this is used out the scope of this function
                        result.FinishedWithForNow();
                        return block;
                    }
                }
            }
            result.FinishedWithForNow();
            return null;
        }
    
        /// <summary>
        /// Casts 10 units from the camera and accepts only a first hit on buildable terrain. A zero
        /// build location counts as none. On success it places the "Structure" item facing the
        /// camera's horizontal direction, then re-selects the wood block because the item was just
        /// swapped.
        /// </summary>
        private bool RayCastToFindTerrain()
        {
            Transform cam = CameraManager.GetSingleton().transform;
            GridCastReturn result = new GridCasting(cam.position, cam.forward, 10f, 1, false).GridCastAllConstructables();
            TerrainCast.CheckPath(result);
            if (result.HitSomething && result.FirstHit.HitSource == HitSource.Terrain)
            {
                if (!StaticWorld.GetTerrainParent(result.FirstHit.InPointGlobal).CheckBuildability(result.FirstHit.InPointGlobal))
                    return false;
                Vector3 pos = StaticWorld.GetTerrainParent(result.FirstHit.InPointGlobal).ReturnBuildLocation(result.FirstHit.InPointGlobal);
                if (pos != Vector3.zero)
                {                                     
                    BuildingWith.Item = Configured.i.Get<ModificationComponentContainerItem>().Find("Structure", out var found);
                    if (found)
                    {
                        Vector3 dir = result.Direction;
                        dir.y = 0;
                        dir.Normalize();
                        PlaceConstructable(pos, Quaternion.LookRotation(dir, Vector3.up));
                        InventoryGUI.Instance.SetToItemNumber("Wood Block", this);
                        return true;
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Keeps a single axis at unit length and zeroes the rest. Axes are tried x, then z, then
        /// y, and a large x zeroes the others before they are tested, so earlier axes win. For
        /// example, (0.6, 0.9, 0.9) gives (1,0,0) and (0.3, 0.6, 0.2) gives (0,1,0).
        /// </summary>
        public Vector3 CalculateOffset(Vector3 offset)
        {
            if (Mathf.Abs(offset.x) < 0.49f)
            {
                offset.x = 0f;
            }
            else
            {
                offset.x = 1f * Mathf.Sign(offset.x);
                offset.y = 0f;
                offset.z = 0f;
            }
            if (Mathf.Abs(offset.z) < 0.49f)
            {
                offset.z = 0f;
            }
            else
            {
                offset.x = 0f;
                offset.y = 0f;
                offset.z = 1f * Mathf.Sign(offset.z);
            }
            if (Mathf.Abs(offset.y) < 0.49f)
            {
                offset.y = 0f;
            }
            else
            {
                offset.x = 0f;
                offset.y = 1f * Mathf.Sign(offset.y);
                offset.z = 0f;
            }
            return offset;
        }
    
        /// <summary>
        /// Casts 100 units from the camera, ignoring meshes. On a block hit it records that block
        /// and places the marker in the cell in front of the hit face: stepping 0.05 back along the
        /// view ray lifts the point off the surface before rounding. The movement arrows follow the
        /// build rotation, not the camera.
        /// </summary>
        public void DoBuildModeSimple()   
        {
            scaleBasedOnDistance = 1f;
            buildMarker.SetScale(1);

            Block closestBlockToGlobalPoint;
            Transform cam = i_All_Movement.GetCamTransform();
            _ourCaster.Setup(cam.position, cam.forward, 100f, 1, true);
            _ourCaster.ReturnLightBlocks = true;
            _ourCaster.IgnoreMeshes = true;
            GridCastReturn result = _ourCaster.GridCastAllConstructables();

            if (result.HitSomething)
            {
                closestBlockToGlobalPoint = result.FirstHit.BlockHit;
        
                if (closestBlockToGlobalPoint != null)
                {
                    BPlacingOn = closestBlockToGlobalPoint as Block;

                    _markerLocalPosition = C.AllBasicsRestricted.GlobalToLocalRounded(result.FirstHit.InPointGlobal - cam.transform.forward * 0.05f);
                    buildMarker.transform.localPosition = (Vector3)_markerLocalPosition;
                    buildMarker.SetBlockBeingBuiltOn(BPlacingOn);
                }
            }
            result.FinishedWithForNow();

            buildMarker.SetMovementDirection(_buildLocalRotation);

            
            //Stop the build camera moving too close to our creation
            Vector3 cameraOffset = (Vectors.UpperLimitOnDistance(buildMarker.transform.position - CameraManager.GetSingleton().TransformToMove.position, 500f));
            CameraManager.GetSingleton().TransformToMove.position = buildMarker.transform.position - cameraOffset;

            SetMarkerStyleAndColorAndUpdateHUD();
            
        }            
    
        /// <summary>
        /// Stops build mode when the construct is gone or the marker was destroyed. Otherwise it
        /// clears the marker's target block and refreshes the marker for the current simple or
        /// complex mode.
        /// </summary>
        public void DoBuildMode()
        {
            if (C == null || C.Destroyed || !buildMarker)
            {
                StopBuildMode(StopBuildModeType.GameHasForcedAStop);
                buildMode = enumBuildMode.inactive;
                return;
            }

            buildMarker.SetBlockBeingBuiltOn(null);
            if (_options.SimpleBuildMode)
            {
                DoBuildModeSimple();
                return;
            }
            DoBuildModeComplex();
        }

        /// <summary>
        /// For items and paint the marker scale follows camera orbit distance clamped to 0 to 5,
        /// from 0.2 at distance 0 up to 1 at 5, or is fixed at 0.4 when meshes are shrunk. The
        /// marker cell is then taken from the marker transform, and the movement arrows are snapped
        /// to C's axis nearest the camera.
        /// </summary>
        public void DoBuildModeComplex()
        {
            if (BuildingWith.Mode != BuildingWithMode.Prefab && BuildingWith.Mode != BuildingWithMode.SubObject)
            {
                if (C.Main.ChunkControls.ShrinkMeshes)
                {
                    buildMarker.SetScale(0.4f);
                    scaleBasedOnDistance = 1f;
                }
                else
                {
                    scaleBasedOnDistance = Interp.TwoPoints(new Vector2(5, 1), new Vector2(0, 0.2f), Mathf.Clamp(i_cBuild_cCameraControl.GetBuildOrbitDistance(), 0, 5));
                    buildMarker.SetScale(scaleBasedOnDistance);
                }
            }
            else
            {
                buildMarker.SetScale(1);
                scaleBasedOnDistance = 1f;
            }

            _markerLocalPosition = (Vector3i)buildMarker.transform.localPosition;
            Quaternion rotation = CalculateRotation(i_All_Movement.GetCamTransform().forward, C.myTransform);
            buildMarker.SetMovementDirection(rotation);

            SetMarkerStyleAndColorAndUpdateHUD();
        }
    
        /// <summary>
        /// Turns the marker to the build rotation and sizes it, then picks a colour, and with it
        /// addRemove, together with the HUD text. Checks later in the method override earlier ones:
        /// board and volume blocks come first, then occupied or placeable, then affordability and
        /// spawn rules. An occupied cell is always red, so the click removes.
        /// </summary>
        private void SetMarkerStyleAndColorAndUpdateHUD()
        {
            visual.localRotation = _buildLocalRotation;
            SetVisualSize();
            buildMarker.SetVisibilityOfMainMarkerAndVehicleDirectionArrows(true);
            if (tabHeld)
            {
                buildMarker.RotateTheRotationMarkers();
            }
            else
            {
                buildMarker.DisableTheRotationMarkers();
            }
            
            Block blockViaLocalPosition = C.AllBasicsRestricted.GetBlockViaLocalPosition(_markerLocalPosition);
            SubConstruct subConstructableViaLocalPosition = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(_markerLocalPosition);
    
            bool isOverVolumeLimit = VolumeLimitReached();
            bool restrictedBoardSection = !CanBuildBlocks();
            if (restrictedBoardSection)
            {
                // Added on every refresh while the board section blocks building.
                InfoStore.Add(_locFile.Get("Info_AFriendlyOne", "Block placement, repair and undo/redo are not allowed on hostile board sections that are not adjacent to a friendly one."));
            }

            if (isOverVolumeLimit || restrictedBoardSection)//change return tool tip colour to gray
            {
                if (blockViaLocalPosition != null)
                {
                    ColorRed();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(blockViaLocalPosition.item.DisplayName.ToString(), enumAddRemove.remove));
                }
                else if (subConstructableViaLocalPosition != null)
                {
                    ColorRed();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(subConstructableViaLocalPosition.SubConstructName, enumAddRemove.remove));
                }
                else if (isOverVolumeLimit)
                {
                    ColorGray();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(_locFile.Get("Info_VolumeLimitReached", "Volume limit reached"), enumAddRemove.cannotAfford));
                }
                else
                {
                    ColorGray();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(_locFile.Get("Info_OnEnemyTerritory", "On enemy territory"), enumAddRemove.ENEMY_TERRITORY));
                }
            }
            else if (BuildingWith.Mode == BuildingWithMode.Item || BuildingWith.Mode == BuildingWithMode.SubObject)
            {
                if (blockViaLocalPosition != null)
                {
                    ColorRed();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(blockViaLocalPosition.item.DisplayName.ToString(), enumAddRemove.remove));
                }
                else if (subConstructableViaLocalPosition != null)
                {
                    ColorRed();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(subConstructableViaLocalPosition.SubConstructName, enumAddRemove.remove));
                }
                else
                {
                    if (BuildingWith.Mode == BuildingWithMode.Item)
                    {
                        if (BuildingWith.Item != null)
                        {
                            // Sub-construct items turn gray at the stacking limit. The HUD text is
                            // left as it was in that case.
                            if (enumItemType.subconstructable == BuildingWith.Item.ItemType && (C.StackingLevel >= SubConstruct.MAX_STACKING_LEVEL))
                            {
                                ColorGray();
                            }
                            else if (BuildingWith.Item.ItemType == enumItemType.constructable ||
                                     C.AllBasics.CanIPlaceHere(_markerLocalPosition, _buildLocalRotation, BuildingWith.Item) == CanIPlaceResult.Yes)
                            {
                                if (BuildChecks.LongBlockInterferenceChecker(C, _markerLocalPosition, _buildLocalRotation, BuildingWith.Item))
                                {
                                    ColorGreen();
                                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.Item.DisplayName.ToString(), enumAddRemove.add));
                                }
                                else
                                {
                                    ColorBlue();
                                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.Item.DisplayName.ToString(), enumAddRemove.neither));
                                }
                            }
                            else
                            {
                                ColorBlue();
                                i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.Item.DisplayName.ToString(), enumAddRemove.neither));
                            }
                        }
                        else
                        {
                            ColorGray();
                            i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(_locFile.Get("Info_NoBlockSelected", "No block selected"), enumAddRemove.neither));
                        }
                    }
                    else
                    if (BuildingWith.Mode == BuildingWithMode.SubObject)
                    {
                        if (BuildingWith.SubconstructableToLoad != null)
                        {
                            ColorYellow();
                            i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.SubconstructableToLoad.Name, enumAddRemove.placesubconstructable));
                        }
                    }
                }

                if (BuildingWith.Mode == BuildingWithMode.Item)
                {
                    // Cost and spawn-rule failures repaint an earlier green as gray with an
                    // unaffordable HUD entry, which makes the click do nothing.
                    if (!BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.Item))
                    {
                        ColorGray();
                        i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.Item.DisplayName.ToString(), enumAddRemove.cannotAfford));
                    }

                    if (BuildingWith.Item != null && BuildingWith.Item.ItemType == enumItemType.constructable && InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.NoNewVehicles)
                    {
                        ColorGray();
                        i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.Item.DisplayName.ToString(), enumAddRemove.cannotAfford));
                    }
                }
                else if (BuildingWith.Mode == BuildingWithMode.SubObject)
                {
                    if (BuildingWith.SubconstructableToLoad != null && !BuildChecks.CheckResourceCost(team, buildMarker.transform.position, BuildingWith.SubconstructableToLoad.ResourceCost))
                    {
                        ColorGray();
                        i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(BuildingWith.SubconstructableToLoad.Name, enumAddRemove.cannotAfford));
                    }
                }
    
                // A final placement rule from BuildChecks can still gray the marker without
                // changing the HUD text.
                if (BuildingWith.Item != null && !BuildChecks.CheckWithBlockWhetherItCanBePlaced(BuildingWith.Item, C))
                {
                    ColorGray();
                }
            }
            else if (BuildingWith.Mode == BuildingWithMode.Paint)
            {
                // In simple mode the paint marker itself is hidden and only the tint shows on the
                // HUD.
                if (_options.SimpleBuildMode)
                {
                    buildMarker.SetVisibilityOfMainMarkerAndVehicleDirectionArrows(false);
                }
                ColorPaint();
                i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo("free paint", enumAddRemove.paint));
            }
            else if (BuildingWith.Mode == BuildingWithMode.Prefab)
            {
                if (BuildingWith.Prefab.IsValid)
                {
                    ColorMagenta();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(_locFile.Format("Info_PlacingPrefab", "Placing Prefab: {0} {1}", BuildingWith.Prefab.Name, BuildingWith.Prefab.Blueprint.AuthorDetails.DescribeSuperQuick()), enumAddRemove.placeprefab));
                }
                else
                {
                    ColorCyan();
                    i_cBuild_HUD.SetSelectedBlockDetails(new Ftd.Avatar.HUD.BuildInfo(_locFile.Format("Info_CreatingPrefab", "Creating Prefab: {0}", BuildingWith.Prefab.Name), enumAddRemove.getprefab));
                }
            }
        }

        /// <summary>
        /// Scales and offsets the marker visual so it covers the cells that will be used. Prefab
        /// boxes are centred across x and run upward and forward from the marker cell. For
        /// dimensions (4,3,2) the offset is (0.5, 1, 0.5), so the box spans x cells -1 to 2, y
        /// cells 0 to 2 and z cells 0 to 1, matching GetPrefabCaptureBox.
        /// </summary>
        public void SetVisualSize()
        {
            if (visual)
            {
                if (BuildingWith.Mode == BuildingWithMode.SubObject)
                {
                    visual.localScale = Vector3.one;
                    visual.localPosition = Vector3.zero;
                }
                else if (BuildingWith.Mode == BuildingWithMode.Prefab)
                {
                    buildMarker.SetScale(1);
                    visual.localScale = (Vector3)BuildingWith.Prefab.Dimensions;
                    Vector3 calc = Vector3.zero;
                    if (BuildingWith.Prefab.Dimensions.x % 2 == 0)
                    {
                        calc.x = 0.5f;
                    }
                    else
                    {
                        calc.x = 0;
                    }
                    if (BuildingWith.Prefab.Dimensions.y % 2 == 0)
                    {
                        // Dimensions are integers, so the division truncates. For a height of 3 it
                        // gives 1, which centres three cells starting at the marker cell.
                        calc.y = BuildingWith.Prefab.Dimensions.y / 2 - 0.5f;
                    }
                    else
                    {
                        calc.y = BuildingWith.Prefab.Dimensions.y / 2;
                    }
                    if (BuildingWith.Prefab.Dimensions.z % 2 == 0)
                    {
                        calc.z = BuildingWith.Prefab.Dimensions.z / 2 - 0.5f;
                    }
                    else
                    {
                        calc.z = BuildingWith.Prefab.Dimensions.z / 2;
                    }
                    // The offset is rotated by the build rotation so the box turns with the
                    // placement.
                    visual.localPosition = _buildLocalRotation * calc;
                }
                else if (BuildingWith.Mode == BuildingWithMode.Item)
                {
                    if (BuildingWith.Item == null)
                    {
                        visual.localScale = Vector3.one;
                        visual.localPosition = Vector3.zero;
                    }
                    else if (BuildingWith.Item.ExtraSettings.ViewMeshWhenPlacing && BuildingWith.Item.HasMesh())
                    {
                        // Items shown with their own mesh get a marker slightly larger than one
                        // cell at the centre. Other items use their full dimensions, offset by
                        // their rotated local centre.
                        float size = 1.05f;
                        visual.localPosition = Vector3.zero;
                        visual.localScale = new Vector3(size, size, size);
                    }
                    else
                    {
                        visual.localScale = (Vector3)BuildingWith.Item.SizeInfo.Dimensions;
                        visual.localPosition = _buildLocalRotation * BuildingWith.Item.SizeInfo.LocalCenter;
                    }
                }
                else if (BuildingWith.Mode == BuildingWithMode.Paint)
                {
                    visual.localScale = Vector3.one;
                    visual.localPosition = Vector3.zero;
                }
            }
        }
    
        /// <summary>
        /// Finds the axis of T, positive or negative, at the smallest angle to dir, and returns the
        /// rotation that looks along it in T's frame. Ties go to the earlier check. For up and
        /// down, a second pass picks the horizontal axis nearest dir as the look-up vector, to fix
        /// the roll. Holding tab adds a 180 degree roll. For example, dir mostly along T.right
        /// gives a 90 degree yaw.
        /// </summary>
        public Quaternion CalculateRotation(Vector3 dir1, Transform T)
        {
            float forwardDifferenceAngle, backDifferenceAngle, rightDifferenceAngle, leftDifferenceAngle, upDifferenceAngle, downDifferenceAngle;
            forwardDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, T.forward));
            backDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, -T.forward));
            rightDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, T.right));
            leftDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, -T.right));
            upDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, T.up));
            downDifferenceAngle = Mathf.Abs(Vector3.Angle(dir1, -T.up));
    
            Quaternion rot = Quaternion.identity;
            if (forwardDifferenceAngle <= backDifferenceAngle && forwardDifferenceAngle <= rightDifferenceAngle && forwardDifferenceAngle <= leftDifferenceAngle && forwardDifferenceAngle <= upDifferenceAngle && forwardDifferenceAngle <= downDifferenceAngle)
            {
                rot = Quaternion.LookRotation(Vector3.forward, Vector3.up);
            }
            else if (backDifferenceAngle <= forwardDifferenceAngle && backDifferenceAngle <= rightDifferenceAngle && backDifferenceAngle <= leftDifferenceAngle && backDifferenceAngle <= upDifferenceAngle && backDifferenceAngle <= downDifferenceAngle)
            {
                rot = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
            }
            else if (rightDifferenceAngle <= backDifferenceAngle && rightDifferenceAngle <= forwardDifferenceAngle && rightDifferenceAngle <= leftDifferenceAngle && rightDifferenceAngle <= upDifferenceAngle && rightDifferenceAngle <= downDifferenceAngle)
            {
                rot = Quaternion.LookRotation(Vector3.right, Vector3.up);
            }
            else if (leftDifferenceAngle <= backDifferenceAngle && leftDifferenceAngle <= forwardDifferenceAngle && leftDifferenceAngle <= rightDifferenceAngle && leftDifferenceAngle <= upDifferenceAngle && leftDifferenceAngle <= downDifferenceAngle)
            {
                rot = Quaternion.LookRotation(-Vector3.right, Vector3.up);
            }
            else if (upDifferenceAngle <= backDifferenceAngle && upDifferenceAngle <= forwardDifferenceAngle && upDifferenceAngle <= rightDifferenceAngle && upDifferenceAngle <= leftDifferenceAngle && upDifferenceAngle <= downDifferenceAngle)
            {
                rot = Quaternion.LookRotation(Vector3.up, Vector3.forward);
    
                if (forwardDifferenceAngle <= backDifferenceAngle && forwardDifferenceAngle <= leftDifferenceAngle && forwardDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(Vector3.up, Vector3.forward);
                }
                else if (backDifferenceAngle <= forwardDifferenceAngle && backDifferenceAngle <= leftDifferenceAngle && backDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(Vector3.up, -Vector3.forward);
                }
                else if (rightDifferenceAngle <= forwardDifferenceAngle && rightDifferenceAngle <= backDifferenceAngle && rightDifferenceAngle <= leftDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(Vector3.up, Vector3.right);
                }
                else if (leftDifferenceAngle <= forwardDifferenceAngle && leftDifferenceAngle <= backDifferenceAngle && leftDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(Vector3.up, -Vector3.right);
                }
            }
            else if (downDifferenceAngle <= backDifferenceAngle && downDifferenceAngle <= forwardDifferenceAngle && downDifferenceAngle <= rightDifferenceAngle && downDifferenceAngle <= leftDifferenceAngle && downDifferenceAngle <= upDifferenceAngle)
            {
                rot = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
    
                if (forwardDifferenceAngle <= backDifferenceAngle && forwardDifferenceAngle <= leftDifferenceAngle && forwardDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(-Vector3.up, Vector3.forward);
                }
                else if (backDifferenceAngle <= forwardDifferenceAngle && backDifferenceAngle <= leftDifferenceAngle && backDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(-Vector3.up, -Vector3.forward);
                }
                else if (rightDifferenceAngle <= forwardDifferenceAngle && rightDifferenceAngle <= backDifferenceAngle && rightDifferenceAngle <= leftDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(-Vector3.up, Vector3.right);
                }
                else if (leftDifferenceAngle <= forwardDifferenceAngle && leftDifferenceAngle <= backDifferenceAngle && leftDifferenceAngle <= rightDifferenceAngle)
                {
                    rot = Quaternion.LookRotation(-Vector3.up, -Vector3.right);
                }
            }
    
            if (tabHeld)
            {
                rot *= Quaternion.Euler(0, 0, 180);
            }
            return rot;
        }
    
        /// <summary>
        /// Snaps the yaw difference between two directions to the nearest multiple of 90 and
        /// returns its negative about the vertical axis. For example, yaw 0 against 50 rounds 0.56
        /// up to 1 and gives -90, while 0 against 40 gives 0.
        /// </summary>
        public Quaternion CalculateRotation(Vector3 dir1, Vector3 dir2)
        {
            float firstYaw = Mathf.Atan2(dir1.x, dir1.z) * Mathf.Rad2Deg;
            float secondYaw = Mathf.Atan2(dir2.x, dir2.z) * Mathf.Rad2Deg;
            float deltaAngle = Mathf.DeltaAngle(firstYaw, secondYaw);
            deltaAngle = Mathf.Round(deltaAngle / 90) * 90;
            return Quaternion.Euler(0, -deltaAngle, 0);
        }
    
        /// <summary>
        /// Coroutine that fills an enclosed area cell by cell through the singleton's
        /// PlaceBlockOnConstructable. Each supported mirror plane selects one of BuildFill's
        /// contained-cell queries, and any other plane gives an empty list. Only block items can be
        /// used. A null list means the area is not sealed; an empty list means there is nothing to
        /// fill.
        /// </summary>
        public static IEnumerator Fill(Marker.MirrorPlane fillPlane, Quaternion rotation, Vector3i position, AllConstruct C, ItemDefinition item, int color, FillCommand cmd = null, bool playSound = true)
        {
            List<Vector3i> LPList;
            if (fillPlane == Marker.MirrorPlane.forwardup)
            {
                LPList = BuildFill.GetContainedListRightUp(C, position);
            }
            else if (fillPlane == Marker.MirrorPlane.forwardright)
            {
                LPList = BuildFill.GetContainedListForwardRight(C, position);
            }
            else if (fillPlane == Marker.MirrorPlane.rightup)
            {
                LPList = BuildFill.GetContainedListForwardUp(C, position);
            }
            else
            {
                LPList = new List<Vector3i>();
            }

            if (item.ItemType != enumItemType.block)
            {
                if (playSound)
                    GUISoundManager.GetSingleton().PlayFailure();
                
                ScrollingMessage.Instance.ClearAll();
                ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Message_CannotFill", "Cannot fill. You cannot fill with an item type other than <color=cyan>block</color>")));
                yield break;
            }
            
            if(LPList == null)
            {
                if (playSound)
                    GUISoundManager.GetSingleton().PlayFailure();
                
                ScrollingMessage.Instance.ClearAll();
                ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Info_AreaIsNotSealed", "Cannot fill. Your area is not sealed or you're not looking down into the area.")));
                yield break;
            }

            if (LPList.Count==0)
            {
                if (playSound)
                    GUISoundManager.GetSingleton().PlayFailure();

                ScrollingMessage.Instance.ClearAll();
                ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Get("Info_NoLocations", "Cannot fill. No locations available to fill. Is your area sealed and are you looking down into the area")));
                yield break;
            }

            // The size is recorded so the fill can stop if a placement grows the construct, since
            // that would take the fill outside the sealed area.
            Vector3i startSize = C.AllBasicsRestricted.GetSize();

            for (int ii = 0; ii < LPList.Count; ii++)
            {
                // Stops when a command is given and its Done flag reads false.
                if(cmd?.Done==false)
                    yield break;

                if (C.AllBasicsRestricted.GetSize() != startSize)//stop if expanded
                {
                    yield break;
                }

                if (VolumeLimitReached(C.Main))
                {
                    yield break;
                }

                Vector3i LP = LPList[ii];

                // Fill stops at the first cell that cannot take the block. A cell that fails only
                // the long-block interference check is skipped and the fill goes on.
                if (C.AllBasics.CanIPlaceHere(LP, rotation, item) == CanIPlaceResult.Yes)// we check here to make it faster than having BuildChecks and LongBlockInterferenceChecker do further checks
                {
                    if (BuildChecks.LongBlockInterferenceChecker(C, LP, rotation, item))
                    {
                        // Cost is checked at the fill origin on every cell, and the fill stops at
                        // the first unaffordable block.
                        if (!BuildChecks.CheckResourceCost(C.GetTeam(), (Vector3)position, item))
                        {
                            yield break;
                        }
                        else
                        {
                            if (me.PlaceBlockOnConstructable((Vector3)LP, rotation, item, color, false, C, playSound))
                            {
                                cmd?.PlacedBlocks.Add(LP);
                            }
                            else
                            {
                                yield break;
                            }
                        }
                    }
                }
                else
                {
                    yield break;
                }
                // Waits one frame per cell only when networked. Offline, the whole fill completes
                // in a single frame.
                if (Net.IsConnected)
                {
                    yield return null;
                }
            }
        }
    
        private bool VolumeLimitReached()
        {
            return VolumeLimitReached(GetCC());
        }

        /// <summary>
        /// Reached means the force's alive volume is at or above the player's faction allowance;
        /// reaching the allowance exactly already counts.
        /// </summary>
        private static bool VolumeLimitReached(MainConstruct CC)
        {
            float VolumeAllowance = GAME_STATE.MyTeam.FactionInst().VolumeAllowance;
            return CC.GetForce().ZENLELIX.AliveVolume >= VolumeAllowance;
        }
    
        /// <summary>
        /// Moves by stepSize along dir, which CheckForDoubleTap sets to 0.1 or 0.4. The other axes
        /// are then pulled toward the grid.
        /// </summary>
        public void Step(Vector3 dir)
        {
            buildMarker.transform.localPosition = buildMarker.transform.localPosition + (dir * stepSize);
    
            StabiliseOtherDimension(dir);
        }
    
        /// <summary>
        /// Moves by an explicit distance, such as an item's size after placement. Nothing happens
        /// when no marker exists.
        /// </summary>
        public void Step(Vector3 dir, float val)   
        {
            if (buildMarker)
            {
                buildMarker.transform.localPosition = buildMarker.transform.localPosition + (dir * val);
                StabiliseOtherDimension(dir);
            }
        }
    
    
        /// <summary>
        /// Leaves the axis of movement free and pulls the other two 30 percent toward the nearest
        /// cell. With no direction all three are pulled. Only the first nonzero component among x,
        /// y, z counts as the movement axis.
        /// </summary>
        public void StabiliseOtherDimension(Vector3 dir)
        {
            float snapFraction = 0.3f;
    
            Vector3 newPositionOfBlockMarker = buildMarker.transform.localPosition;
            Vector3 positionRoundedOff = newPositionOfBlockMarker.Round();
            Vector3 preaverer = Vector3.Lerp(newPositionOfBlockMarker, positionRoundedOff, snapFraction);
    
            if (dir == Vector3.zero)
            { newPositionOfBlockMarker = preaverer; }
            else if (dir.x != 0)
            { newPositionOfBlockMarker = new Vector3(newPositionOfBlockMarker.x, preaverer.y, preaverer.z); }
            else if (dir.y != 0)
            { newPositionOfBlockMarker = new Vector3(preaverer.x, newPositionOfBlockMarker.y, preaverer.z); }
            else
            { newPositionOfBlockMarker = new Vector3(preaverer.x, preaverer.y, newPositionOfBlockMarker.z); }
    
            buildMarker.transform.localPosition = newPositionOfBlockMarker;

            // On structures the marker is kept at least 0.5 above the terrain altitude below it,
            // so it cannot sink into the ground.
            if (C.GetConstructableType() == enumConstructableTypes.structure)//is there a pre-condition check to tell if it an unconstructable structure. Really, all blocks on structures should have the foundation flag in my mind, except foundations
            {
                TerrainParent terrainParent = StaticWorld.GetTerrainParent(buildMarker.transform.position);
                TerrainPoint P = terrainParent.GlobalPosToTerrain(buildMarker.transform.position, false);
                if (P.Altitude + 0.5 >= buildMarker.transform.position.y)
                {
                    Vector3 newPosU = buildMarker.transform.position;
                    buildMarker.transform.position = new Vector3(newPosU.x, P.Altitude + 0.5f, newPosU.z);
                }
            }
        }

        /// <summary>
        /// Each colour method sets both the marker tint and addRemove. Red means remove, green and
        /// yellow add, blue neither, gray cannot afford, and magenta and cyan mean place or capture
        /// a prefab.
        /// </summary>
        public void ColorRed()
        {
            material.color = Color.red;
            addRemove = enumAddRemove.remove;
        }

        public void ColorGreen()
        {
            material.color = new Color(0f, 0.8f, 0f, 1f);
            addRemove = enumAddRemove.add;
        }

        public void ColorBlue()
        {
            material.color = Color.blue;
            addRemove = enumAddRemove.neither;
        }

        public void ColorGray()
        {
            material.color = Color.gray;
            addRemove = enumAddRemove.cannotAfford;
        }

        public void ColorPaint()
        {
            // The paint marker takes the actual palette colour at _colorIndex from the main
            // construct.
            material.color = C.iMain.ColorsRestricted.GetColor(_colorIndex);
            addRemove = enumAddRemove.paint;
        }
    
        public void ColorYellow()
        {
            material.color = Color.yellow;
            addRemove = enumAddRemove.add;
        }
    
        public void ColorMagenta()
        {
            material.color = Color.magenta;
            addRemove = enumAddRemove.placeprefab;
        }

        public void ColorCyan()
        {
            material.color = Color.cyan;
            addRemove = enumAddRemove.getprefab;
        }
    
        /// <summary>
        /// Flattens the direction into C's horizontal plane before snapping, so CameraFacing2
        /// movement never picks C's up or down. A direction pointing straight along C's up flattens
        /// to zero length.
        /// </summary>
        public Vector3 RoundVector(Vector3 vectWorld, bool disallowVertical)
        {
            Vector3 direction = C.myTransform.InverseTransformDirection(vectWorld);
            if (disallowVertical)
            {
                direction.y = 0f;
                direction.Normalize();
            }
            direction = C.myTransform.TransformDirection(direction);
            return RoundVector(direction);
        }
    
        /// <summary>
        /// Returns the unit axis of C, in C's local frame, that dominates the given world
        /// direction. Vertical is weighted by 0.8, so up or down must be 25 percent stronger than
        /// either horizontal axis to win. For example, local (0.5, 0.55, 0.1) gives right and (0.3,
        /// 0.9, 0.2) gives up. A zero vector passes the first test and gives right.
        /// </summary>
        public Vector3 RoundVector(Vector3 vectWorld)
        {
            Vector3 localDirection = C.myTransform.InverseTransformDirection(vectWorld);
            float deadZ = 0.8f;
            if (Mathf.Abs(localDirection.x) >= Mathf.Abs(localDirection.y) * deadZ && Mathf.Abs(localDirection.x) >= Mathf.Abs(localDirection.z))
            {
                if (localDirection.x < 0f)
                {
                    return Vector3.left;
                }
                else
                {
                    return Vector3.right;
                }
            }
            else if (Mathf.Abs(localDirection.y) * deadZ >= Mathf.Abs(localDirection.x) && Mathf.Abs(localDirection.y) * deadZ >= Mathf.Abs(localDirection.z))
            {
                if (localDirection.y < 0f)
                {
                    return Vector3.down;
                }
                else
                {
                    return Vector3.up;
                }
            }
            else if (Mathf.Abs(localDirection.z) >= Mathf.Abs(localDirection.x) && Mathf.Abs(localDirection.z) >= Mathf.Abs(localDirection.y) * deadZ)
            {
                if (localDirection.z < 0f)
                {
                    return Vector3.back;
                }
                else
                {
                    return Vector3.forward;
                }
            }
            else
            {
                return Vector3.zero;
            }
        }
    
        /// <summary>
        /// A press of the same direction input within 0.25 seconds, scaled by the time scale, of
        /// the previous one turns on double-tap. stepSize then follows the flag. The KeyCode values
        /// serve only as tags for which input came last.
        /// </summary>
        public void CheckForDoubleTap()
        {
            if ((Time.time - doubleTapTime) > (0.25f * Time.timeScale))
            {
                doubleTapKey = KeyCode.None;
            }
    
            if (!doubleTapActive)
            {
                if (_keyMap.IsKey(KeyInputsFtd.Up))
                {
                    if (doubleTapKey == KeyCode.W)
                    {
                        doubleTapActive = true;
                    }
                    doubleTapKey = KeyCode.W;
                    doubleTapTime = Time.time;
                }
    
                if (_keyMap.IsKey(KeyInputsFtd.Left))
                {
                    if (doubleTapKey == KeyCode.S)
                    {
                        doubleTapActive = true;
                    }
                    doubleTapKey = KeyCode.S;
                    doubleTapTime = Time.time;
                }
    
                if (_keyMap.IsKey(KeyInputsFtd.Down))
                {
                    if (doubleTapKey == KeyCode.A)
                    {
                        doubleTapActive = true;
                    }
                    doubleTapKey = KeyCode.A;
                    doubleTapTime = Time.time;
                }
    
                if (_keyMap.IsKey(KeyInputsFtd.Right))
                {
                    if (doubleTapKey == KeyCode.D)
                    {
                        doubleTapActive = true;
                    }
                    doubleTapKey = KeyCode.D;
                    doubleTapTime = Time.time;
                }
            }
            else
            {
                if (!_keyMap.IsKey(KeyInputsFtd.Up, KeyInputEventType.KeyUp) &&
                    !_keyMap.IsKey(KeyInputsFtd.Down, KeyInputEventType.KeyUp) &&
                    !_keyMap.IsKey(KeyInputsFtd.Left, KeyInputEventType.KeyUp) &&
                    !_keyMap.IsKey(KeyInputsFtd.Right, KeyInputEventType.KeyUp))
                {
                    doubleTapActive = false;
                }
            }
    
            if (doubleTapActive)
            {
                stepSize = stepSizeFast;
            }
            else
            {
                stepSize = stepSizeNormal;
            }
        }
    
        /// <summary>
        /// Passing none means the marker's current mirror plane is used.
        /// </summary>
        public ItemDefinition MirrorItem(ItemDefinition item, Marker.MirrorPlane mirrorPlane = Marker.MirrorPlane.none)
        {
            if (mirrorPlane == Marker.MirrorPlane.none)
            {
                mirrorPlane = buildMarker.mirror.MirrorPlane;
            }
            return item.GetMirroredItem(mirrorPlane);
        }
    
        private ItemDefinition MirrorTheItem()
        {
            return MirrorItem(BuildingWith.Item);
        }
    
        /// <summary>
        /// Passing none means the marker's current mirror plane is used, as in MirrorItem.
        /// </summary>
        public Quaternion MirrorBuildRotation(Quaternion localRotation, Marker.MirrorPlane mirrorPlane = Marker.MirrorPlane.none)
        {
            if (mirrorPlane == Marker.MirrorPlane.none)
            {
                mirrorPlane = buildMarker.mirror.MirrorPlane;
            }
            return MirrorExtensions.MirrorRotation(mirrorPlane, localRotation);
        }
    
        public Quaternion MirrorTheBuildRotation()
        {
            return MirrorBuildRotation(_buildLocalRotation);
        }

        /// <summary>
        /// The sub-object blueprint is copied into the shared placement slot before the command
        /// runs. The command applies it at the marker with the current rotation and mirror
        /// settings.
        /// </summary>
        public void LoadSubConstructableWithMirror()
        {
            BuildingWith.PlacingSubObjectNow();
            PlaceSCCommand placeSCCommand = new PlaceSCCommand(C, this.BuildingWith.SubconstructableToLoad.Blueprint, _markerLocalPosition, _buildLocalRotation, buildMarker.mirror.Info);
            placeSCCommand.Apply();
        }

        /// <summary>
        /// Networked games upload the blueprint first and then send a spawn request that refers to
        /// the upload's transfer id, leaving cost and placement to the server. Offline, the cost
        /// including nested sub-objects is checked and is charged only if the sub-construct was
        /// actually added. When playSound is set, the build sound plays whichever path ran and
        /// however it turned out.
        /// </summary>
        public void LoadSubConstructable(Vector3i matrixElement, Quaternion rotation, Blueprint sc, AllConstruct construct, bool silent = false, bool playSound = true)
        {
            if (Net.IsClient || Net.IsServer)
            {
                int transferId = BlueprintTransfer.Instance.SendBlueprint(sc,
                    Network.player,
                    TransferUsage.SubObject, -1); //-1 transfer Id indicates it has been called from here rather than another script
                SpawnRequest request = SpawnRequest.CreateSubObjectRequest(transferId,
                    new Vector3d((Vector3)matrixElement),
                    rotation,
                    team,
                    construct.NetworkViewId);
                request.SetSilent(silent);
                SpawnRequestManager.Instance.NewSpawnRequest(request);

            }
            else
            {
                ResourcePacket resources = sc.CalculateResourceCost(ValueQueryType.IncludeSubObjects);
                if (BuildChecks.CheckResourceCost(team, construct.SafeLocalToGlobal((Vector3)matrixElement), resources))
                {
                    if (BuildChecks.AddSubConstruct(construct, matrixElement, rotation, sc) != null)
                    {
                        i_cBuild_sBuild.ChargeResourceCost(resources, construct.myTransform.position);
                    }
                }
            }

            if (playSound)
                GUISoundManager.GetSingleton().PlayBuildSound();
        }

        /// <summary>
        /// For items, the camera direction is snapped to one of C's axes and matched, ignoring
        /// sign, against the rotated right, up and forward axes of the block. Size index 0, 1 or 2
        /// then gives the step. For example, a long block whose forward lies along C's x steps by
        /// its forward size when the camera looks along x. All other modes step one cell.
        /// </summary>
        public void CalculateStepDirectionAndDistance(float sign)
        {
            if (BuildingWith.Mode == BuildingWithMode.Item && BuildingWith.Item != null)
            {
                Vector3 stepDirection = RoundVector(sign * i_All_Movement.GetCamTransform().forward);
                stepDirection = stepDirection.Round();
                Vector3 forward = (_buildLocalRotation * Vector3.forward).Round();
                Vector3 right = (_buildLocalRotation * Vector3.right).Round();
                Vector3 up = (_buildLocalRotation * Vector3.up).Round();
                if (stepDirection.Abs() == forward.Abs())
                {
                    Step(stepDirection, BuildingWith.Item.SizeInfo.GetStepSizeAfterPlacement(2));
                }

                if (stepDirection.Abs() == right.Abs())
                {
                    Step(stepDirection, BuildingWith.Item.SizeInfo.GetStepSizeAfterPlacement(0));
                }

                if (stepDirection.Abs() == up.Abs())
                {
                    Step(stepDirection, BuildingWith.Item.SizeInfo.GetStepSizeAfterPlacement(1));
                }
            }
            else
            {
                Step(RoundVector(sign * i_All_Movement.GetCamTransform().forward), 1);
            }
        }
        #endregion

        #region BuildMarkerView
        /// <summary>
        /// Placement arrows are shown only while holding an item and not over a block to remove.
        /// Blue arrows mark the held item's attach faces. Gray ones mark non-attaching faces of
        /// live blocks in the 5 by 5 by 5 cube of cells around the marker. Pool sizes are then set
        /// for shrunk or full-size meshes.
        /// </summary>
        public void DrawIndicators()
        {
            if (C.Main.ChunkControls.ShrinkMeshes)
            {
                h = 0.4f * scaleBasedOnDistance;
            }
            else
            {
                h = scaleBasedOnDistance;
            }
            
            if (BuildingWith.Mode == BuildingWithMode.Item && BuildingWith.Item != null)
            {
                if (addRemove != enumAddRemove.remove)
                {
                    if (BuildingWith.Item.AttachDirections.Down)
                        Pooler.GetPool<PlacementPool>().ActivateHere(visual.position, visual.rotation, new Vector3(0f, -D(BuildingWith.Item.SizeInfo.DownJumpToNextBlock), 0f), Quaternion.identity, PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.blue);

                    if (BuildingWith.Item.AttachDirections.Left)
                        Pooler.GetPool<PlacementPool>().ActivateHere(visual.position, visual.rotation, new Vector3(-D(BuildingWith.Item.SizeInfo.LeftJumpToNextBlock), 0f, 0f), Quaternion.Euler(0f, 0f, 90f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.blue);
                    if (BuildingWith.Item.AttachDirections.Right)
                        Pooler.GetPool<PlacementPool>().ActivateHere(visual.position, visual.rotation, new Vector3(D(BuildingWith.Item.SizeInfo.RightJumpToNextBlock), 0f, 0f), Quaternion.Euler(0f, 0f, 90f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.blue);

                    if (BuildingWith.Item.AttachDirections.Forwards)
                        Pooler.GetPool<PlacementPool>().ActivateHere(visual.position, visual.rotation, new Vector3(0f, 0f, D(BuildingWith.Item.SizeInfo.ForwardJumpToNextBlock)), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.blue);//quaternion here determines which way the arrow points
                    if (BuildingWith.Item.AttachDirections.Back)
                        Pooler.GetPool<PlacementPool>().ActivateHere(visual.position, visual.rotation, new Vector3(0f, 0f, -D(BuildingWith.Item.SizeInfo.BackJumpToNextBlock)), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.blue);

                    if (BuildingWith.Item.Code.GroupConnectionInfo.BlockGroupReference.IsValidReference)
                    {
                        DrawInterfaces(BuildingWith.Item.SizeInfo, BuildingWith.Item.Code.GroupConnectionInfo, visual.position, visual.rotation, true);
                    }
                                
                    for (int x = (int)(_markerLocalPosition.x - 2); x <= _markerLocalPosition.x + 2; x++)
                    {
                        for (int y = (int)(_markerLocalPosition.y - 2); y <= _markerLocalPosition.y + 2; y++)
                        {
                            for (int z = (int)(_markerLocalPosition.z - 2); z <= _markerLocalPosition.z + 2; z++)
                            {
                                // 125 cell lookups per frame. Empty cells return null and are
                                // skipped in DrawForNeighbour.
                                DrawForNeighbour(C.AllBasicsRestricted.GetBlockViaLocalPosition(x, y, z));
                            }
                        }
                    }

                    if (C.Main.ChunkControls.ShrinkMeshes)
                    {
                        Pooler.GetPool<PlacementPool>().ShrinkAll();
                    }
                    else
                    {
                        Pooler.GetPool<PlacementPool>().FullSizeAll(scaleBasedOnDistance);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the placement indicators for the blocks that surround the placed block.
        /// </summary>
        /// <param name = "neighbouringBlock" ></param >
        public void DrawForNeighbour(Block neighbouringBlock)
        {
            // Gray arrows mark each face of the neighbour that does not attach, so the player can
            // see where the new block would not connect.
            if (neighbouringBlock != null && neighbouringBlock.IsAlive)
            {
                if (!neighbouringBlock.item.AttachDirections.Down)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(0f, -D(neighbouringBlock.item.SizeInfo.DownJumpToNextBlock), 0f), Quaternion.identity, PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);

                if (!neighbouringBlock.item.AttachDirections.Up)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(0f, D(neighbouringBlock.item.SizeInfo.UpJumpToNextBlock), 0f), Quaternion.identity, PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);

                if (!neighbouringBlock.item.AttachDirections.Left)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(-D(neighbouringBlock.item.SizeInfo.LeftJumpToNextBlock), 0f, 0f), Quaternion.Euler(0f, 0f, 90f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);
                if (!neighbouringBlock.item.AttachDirections.Right)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(D(neighbouringBlock.item.SizeInfo.RightJumpToNextBlock), 0f, 0f), Quaternion.Euler(0f, 0f, 90f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);

                if (!neighbouringBlock.item.AttachDirections.Forwards)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(0f, 0f, D(neighbouringBlock.item.SizeInfo.ForwardJumpToNextBlock)), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);
                if (!neighbouringBlock.item.AttachDirections.Back)
                    Pooler.GetPool<PlacementPool>().ActivateHere(neighbouringBlock.GameWorldPosition, neighbouringBlock.GameWorldRotation, new Vector3(0f, 0f, -D(neighbouringBlock.item.SizeInfo.BackJumpToNextBlock)), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.attachZeroDirections, PlacementIndicatorColor.gray);

                // When the held item's block type is not -1 and equals the neighbour's, the
                // neighbour's group interfaces are drawn too, provided DoComponent's access check
                // passes.
                if (BuildingWith.Item.GetBlockType() != -1)
                {
                    if (neighbouringBlock.GetBlockType() == BuildingWith.Item.GetBlockType())
                    {
                        DoComponent(neighbouringBlock);
                    }
                }
            }
        }
    
        /// <summary>
        /// The neighbour reports its connection tags, and the held item's component class decides
        /// whether it can connect to them. Only then are the neighbour's send interfaces drawn.
        /// </summary>
        public void DoComponent(Block neighbouringComponent)
        {
            ConnectionTypes c = new ConnectionTypes();
            neighbouringComponent.TagFeelerConnectRules(c);
    
            BlockComponentBase temp = BuildingWith.Item.GetOneOffSemiConstructedClass() as BlockComponentBase;
            if (temp != null)
            {
                if (temp.CheckAccessType(c))
                {
                    DrawInterfaces(neighbouringComponent.item.SizeInfo, neighbouringComponent.item.Code.GroupConnectionInfo, neighbouringComponent.GameWorldPosition, neighbouringComponent.GameWorldRotation, false);
                }
            }
        }
    
        /// <summary>
        /// Arrow offset from a block centre for a size in cells: h times size minus 0.5. For
        /// example, with h at 1, size 1 gives 0.5 (the face of a single cell) and size 3 gives 2.5.
        /// </summary>
        private float D(int size)
        {
            return h * (size - 0.5f);
        }
    
        /// <summary>
        /// For each of the six directions: with inAlso and a receiving face, it draws a plain send
        /// arrow if the face also sends, and a plain receive arrow if not. Otherwise a sending face
        /// gets a projecting send arrow. Offsets add the group's extra element jumps to the block's
        /// jump size on that side.
        /// </summary>
        public void DrawInterfaces(ItemDefinitionSize SI, ItemCodeComponentGroupDefinition GI, Vector3 GWP, Quaternion GWR, bool inAlso)
        {
            if (GI.ReceiveDirections.Forwards && inAlso)
            {
                if (GI.SendDirections.Forwards)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, D(SI.ForwardJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.z)), Quaternion.Euler(0f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, D(SI.ForwardJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.z)), Quaternion.Euler(0f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Forwards)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, D(SI.ForwardJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.z)), Quaternion.Euler(0f, 0f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }

            if (GI.ReceiveDirections.Back && inAlso)
            {
                if (GI.SendDirections.Back)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, -D(SI.BackJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.z)), Quaternion.Euler(0f, 180f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, -D(SI.BackJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.z)), Quaternion.Euler(0f, 180f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Back)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, 0f, -D(SI.BackJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.z)), Quaternion.Euler(0f, 180f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }

            if (GI.ReceiveDirections.Left && inAlso)
            {
                if (GI.SendDirections.Left)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(-D(SI.LeftJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.x), 0f, 0f), Quaternion.Euler(0f, -90f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(-D(SI.LeftJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.x), 0f, 0f), Quaternion.Euler(0f, -90f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Left)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(-D(SI.LeftJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.x), 0f, 0f), Quaternion.Euler(0f, -90f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }

            if (GI.ReceiveDirections.Right && inAlso)
            {
                if (GI.SendDirections.Right)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(D(SI.RightJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.x), 0f, 0f), Quaternion.Euler(0f, 90f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(D(SI.RightJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.x), 0f, 0f), Quaternion.Euler(0f, 90f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Right)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(D(SI.RightJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.x), 0f, 0f), Quaternion.Euler(0f, 90f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }


            if (GI.ReceiveDirections.Down && inAlso)
            {
                if (GI.SendDirections.Down)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, -D(SI.DownJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.y), 0f), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, -D(SI.DownJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.y), 0f), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Down)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, -D(SI.DownJumpToNextBlock + GI.ExtraLeftDownBackElementJumps.y), 0f), Quaternion.Euler(90f, 0f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }


            if (GI.ReceiveDirections.Up && inAlso)
            {
                if (GI.SendDirections.Up)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, D(SI.UpJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.y), 0f), Quaternion.Euler(-90f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainSend, PlacementIndicatorColor.blue);
                }
                else
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, D(SI.UpJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.y), 0f), Quaternion.Euler(-90f, 0f, 0f), PlacementIndicatorType.GroupFlatPlainReceive, PlacementIndicatorColor.blue);
                }
            }
            else
            {
                if (GI.SendDirections.Up)
                {
                    Pooler.GetPool<PlacementPool>().ActivateHere(GWP, GWR, new Vector3(0f, D(SI.UpJumpToNextBlock + GI.ExtraRightUpForwardElementJumps.y), 0f), Quaternion.Euler(-90f, 0f, 0f), PlacementIndicatorType.GroupFlatProjectSend, PlacementIndicatorColor.blue);
                }
            }
        }

        #endregion

        #region SubObject Operations

        /// <summary>
        /// Erases every block in the box that a prefab capture of the current size would cover,
        /// with mirroring.
        /// </summary>
        public void EraseArea()
        {
            KeyValuePair<Vector3i, Vector3i> minMax = GetPrefabCaptureBox();
            new EraseAreaCommand(C, minMax.Key, minMax.Value, buildMarker.mirror.Info).Apply();
        }

        public void EraseBlockGroup()
        {
            // In simple mode with no hit block, the maximum cell value is used, so the lookup
            // finds nothing and no command runs.
            Vector3i localPosition = _options.SimpleBuildMode ? BPlacingOn?.LocalPosition ?? Vector3i.MaxValue : _markerLocalPosition;
            Block B = C.AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);
            if (B != null)
                new EraseBlockGroupCommand(C, localPosition, buildMarker.mirror.Info).Apply();
        }

        /// <summary>
        /// A valid prefab is placed at the marker, if the board section allows building. Otherwise
        /// the click captures blocks into the empty prefab.
        /// </summary>
        private void PerformPrefabOperation()
        {
            if (BuildingWith.Prefab.IsValid)
            {
                if (CanBuildBlocks())
                {
                    BuildingWith.PlacingPrefabNow();
                    new PrefabCommand(BuildingWith.Prefab.Blueprint, C, _markerLocalPosition, _buildLocalRotation, buildMarker.mirror.Info).Apply();
                }
            }
            else
            {
                FillPrefab();
            }
        }

        /// <summary>
        /// A capture counts as successful when it holds at least one block. SetLoadPrefab is then
        /// called again so the now valid prefab switches the marker from cyan capture to magenta
        /// placement.
        /// </summary>
        public void FillPrefab()
        {
            Blueprint sc;
            sc = CapturePrefab(false);
            if (sc.BlockIds.Length>0)//successful fill
            {
                BuildingWith.Prefab.Blueprint = sc;
                GUISoundManager.GetSingleton().PlayBeep();
                SetLoadPrefab(BuildingWith.Prefab);
            }
            else
            {
                GUISoundManager.GetSingleton().PlayFailure();
            }
        }

        /// <summary>
        /// Returns the minimum and maximum corners of the capture box. x is centred on the marker
        /// cell, and y and z run from the marker cell along the rotated up and forward axes. Width
        /// 4 gives x from -1 to 2 and width 3 gives -1 to 1. Min and max put the corners back in
        /// order after rotation may have flipped them.
        /// </summary>
        public KeyValuePair<Vector3i, Vector3i> GetPrefabCaptureBox()
        {
            Vector3i LP = _markerLocalPosition;
            Vector3i localForward = (Vector3i)(_buildLocalRotation * Vector3.forward);
            Vector3i localRight = (Vector3i)(_buildLocalRotation * Vector3.right);
            Vector3i localUp = (Vector3i)(_buildLocalRotation * Vector3.up);
            int sX = BuildingWith.Prefab.Dimensions.x;
            int sY = BuildingWith.Prefab.Dimensions.y;
            int sZ = BuildingWith.Prefab.Dimensions.z;

            int mX;
            int MX;

            if (sX % 2 == 0)
            {
                mX = (int)(((-sX - 1) / 2f) + 0.5f) + 1;
                MX = (int)(((sX - 1) / 2f) + 0.5f);
            }
            else
            {
                mX = -(sX - 1) / 2;
                MX = (sX - 1) / 2;
            }

            int MY = sY-1;
            int MZ = sZ-1;

            Vector3i firstCorner = LP + (mX * localRight) + (0 * localUp) + (0 * localForward);
            Vector3i oppositeCorner = LP + (MX * localRight) + (MY * localUp) + (MZ * localForward);
            
            return new KeyValuePair<Vector3i, Vector3i>(Vector3i.Min(firstCorner, oppositeCorner), Vector3i.Max(firstCorner, oppositeCorner));
        }

        /// <summary>
        /// Walks the same box as GetPrefabCaptureBox and yields each cell on C together with its
        /// unrotated offset inside the prefab.
        /// </summary>
        public IEnumerable<KeyValuePair<Vector3i, Vector3i>> GetPrefabCapturePositions()
        {
            Vector3i LP = _markerLocalPosition;
            Vector3i localForward = (Vector3i)(_buildLocalRotation * Vector3.forward);
            Vector3i localRight = (Vector3i)(_buildLocalRotation * Vector3.right);
            Vector3i localUp = (Vector3i)(_buildLocalRotation * Vector3.up);
            int sX = BuildingWith.Prefab.Dimensions.x;
            int sY = BuildingWith.Prefab.Dimensions.y;
            int sZ = BuildingWith.Prefab.Dimensions.z;

            int mX;
            int MX;

            if (sX % 2 == 0)
            {
                mX = (int)(((-sX - 1) / 2f) + 0.5f) + 1;
                MX = (int)(((sX - 1) / 2f) + 0.5f);
            }
            else
            {
                mX = -(sX - 1) / 2;
                MX = (sX - 1) / 2;
            }

            int MY = sY - 1;
            int MZ = sZ - 1;
            
            for (int x = mX; x <= MX; x++)
            {
                for (int y = 0; y <= MY; y++)
                {
                    for (int z = 0; z <= MZ; z++)
                    {
                        Vector3i LP_ = LP + (x * localRight) + (y * localUp) + (z * localForward);
                        yield return new KeyValuePair<Vector3i, Vector3i>(LP_, new Vector3i(x, y, z));                        
                    }
                }
            }
        }

        /// <summary>
        /// Saves each block once, at its own origin cell: cells covered by a larger block report
        /// another LocalPosition and are skipped. Sub-construct active blocks are left out.
        /// Positions are stored relative to the capture origin.
        /// </summary>
        public Blueprint CapturePrefab(bool saveBlockState = false)
        {
            List<Block> toSave = new List<Block>();
            List<Vector3> relativePositions = new List<Vector3>();

            foreach (KeyValuePair<Vector3i, Vector3i> positions in GetPrefabCapturePositions())
            {
                Vector3i LP_ = positions.Key;
                Vector3i up_ = positions.Value;

                Block B = C.AllBasicsRestricted.GetBlockViaLocalPosition(LP_);
                if (B != null && B.item.ItemType != enumItemType.subconstructableActiveBlock && B.LocalPosition == LP_)
                {
                    toSave.Add(B);
                    relativePositions.Add((Vector3)up_);
                }
            }

            return PrefabSaveAndLoad.SavePrefabAsBlueprint(GetC().CreatorDetails, toSave, relativePositions, _markerLocalPosition, _buildLocalRotation, BuildingWith.Prefab.Name, (Vector3)BuildingWith.Prefab.Dimensions, saveBlockState);
        }
        #endregion

        #region BufferingOfCommandsToServer

        /// <summary>
        /// Tutorial-immortal blocks cannot be removed. The local path returns the server
        /// interface's result, while the networked path sends an RPC and returns true without
        /// knowing the outcome.
        /// </summary>
        public bool RemoveBlock(Vector3i LP, AllConstruct construct=null, bool playSound=true)
        {
            if(construct==null) construct=C;

            bool remove;

            if (GAME_STATE.GetGameType() == enumGameType.tutorial)
            {
                Block B = construct.AllBasicsRestricted.GetBlockViaLocalPosition(LP);
                if (B != null)
                {
                    if (TutorialSettings.SeeImmortal.IsImmortal(B))
                    {
                        if (playSound)
                            GUISoundManager.GetSingleton().PlayFailure();

                        return false;
                    }
                }
            }       

            remove = false;
            if (i_cBuild_sBuild != null)
            {
                remove = i_cBuild_sBuild.unnetworked_Server_RemoveBlock(construct, (Vector3)LP);
                if (remove && playSound)
                {
                    GUISoundManager.GetSingleton().PlayRemoveSound();
                }
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_RemoveBlock", RPCMode.Server, construct.NetworkView.viewID, (Vector3)LP);
                remove = true;
                if(playSound)
                    GUISoundManager.GetSingleton().PlayFailure();
                 
            }
            return remove;
        }
    
        /// <summary>
        /// Always reports true once the paint request is sent, whether or not anything changed.
        /// </summary>
        private bool SetBlockColor(Block B, int index, AllConstruct construct=null)
        {
            if(construct==null) construct=C;
            if (i_cBuild_sBuild != null)
            {
                i_cBuild_sBuild.unnetworked_Server_PaintBlock(construct, (Vector3)B.LocalPosition, index);
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_PaintBlock", RPCMode.Server, construct.NetworkViewId, (Vector3)B.LocalPosition, index);
            }
            return true;
        }

        /// <summary>
        /// Only block items can replace. The colour comes from _colorIndex, not from a parameter.
        /// For the RPC, the item GUID is split into four ints.
        /// </summary>
        public bool ReplaceBlock(Vector3i LocalPosition, Quaternion buildRotation, ItemDefinition item, AllConstruct construct=null)
        {
            if (construct==null) construct=C;
            if(item.ItemType != enumItemType.block) return false;

            if (GAME_STATE.GetGameType() == enumGameType.tutorial)
            {
                Block B = construct.AllBasicsRestricted.GetBlockViaLocalPosition(LocalPosition);
                if (B != null)
                {
                    if (TutorialSettings.SeeImmortal.IsImmortal(B))
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                        return false;
                    }
                }
            }

            bool swap = false;
            if (i_cBuild_sBuild != null)
            {
                swap = i_cBuild_sBuild.unnetworked_Server_ReplaceBlock(construct, (Vector3)LocalPosition, buildRotation, item.ComponentId.Guid, _colorIndex);
            }
            else
            {
                var ints = Conversions.GuidToInts(item.ComponentId.Guid);
                GetComponent<NetworkView>().RPC("Server_ReplaceBlock", RPCMode.Server, construct.NetworkViewId, (Vector3)LocalPosition, buildRotation, ints[0], ints[1], ints[2], ints[3], _colorIndex);
                swap = true;
            }

            if (swap)
            {
                GUISoundManager.GetSingleton().PlayBuildSound();
            }
            return swap;
        }
    
        /// <summary>
        /// Places a sub-construct item on the given construct, or on C when none is given. The item
        /// GUID travels as four ints in the RPC form. The build sound always plays.
        /// </summary>
        public void PlaceSubConstructableOnConstructable(Vector3 localPos, Quaternion localRot, ItemDefinition subConstructItem, int colorIndex, AllConstruct construct=null, bool buildOnNewSC=true, NetworkPlayer playerOnNewSC=new NetworkPlayer())
        {
            if(construct==null) construct=C;
            if (i_cBuild_sBuild != null)
            {
                i_cBuild_sBuild.unnetworked_Server_PlaceSubConstructableOnConstructable(construct, subConstructItem.ComponentId.Guid, localPos, localRot, colorIndex, buildOnNewSC, playerOnNewSC);
            }
            else
            {
                var ints = Conversions.GuidToInts(subConstructItem.ComponentId.Guid);
                GetComponent<NetworkView>().RPC("Server_PlaceSubConstructableOnConstructable", RPCMode.Server, construct.NetworkViewId, ints[0], ints[1], ints[2], ints[3], localPos, localRot, colorIndex);
            }

            GUISoundManager.GetSingleton().PlayBuildSound();
        }
    
        /// <summary>
        /// With connection rules active on a construct of more than one block, a block is refused
        /// unless a live neighbour touches it. A single-block construct skips that check. After
        /// that the request is sent and true returned, whatever the server later decides.
        /// </summary>
        public bool PlaceBlockOnConstructable(Vector3 localPosition, Quaternion localRotation, ItemDefinition item, int colorIndex, bool isPlacedAsAPrefab=false, AllConstruct construct=null, bool playSound=true)
        {
            if(construct==null) construct=C;
    
            if (construct.Main.ConnectionRules.RulesAreActive &&
                construct.AllBasics.AliveAndDead.Count > 1 &&
                !construct.AllBasics.ElementStorage.AnyNeighbourAlive((Vector3i) localPosition, localRotation, item))
            {
                return false;
            }
    
            if (i_cBuild_sBuild != null)
            {
                i_cBuild_sBuild.unnetworked_Server_PlaceBlockOnConstructable(construct, item.ComponentId.Guid, localPosition, localRotation, colorIndex, isPlacedAsAPrefab);
            }
            else
            {
                var ints = Conversions.GuidToInts(item.ComponentId.Guid);
                GetComponent<NetworkView>().RPC("Server_PlaceBlockOnConstructable", RPCMode.Server, construct.NetworkViewId, ints[0], ints[1], ints[2], ints[3], localPosition, localRotation, colorIndex);
            }
            if(playSound)
                GUISoundManager.GetSingleton().PlayBuildSound();
            return true;
        }
    
        /// <summary>
        /// Spawns whatever BuildingWith.Item holds, so callers set the item, such as Vehicle or
        /// Structure, before calling.
        /// </summary>
        public void PlaceConstructable(Vector3 worldPos, Quaternion worldRot)
        {
            if (i_cBuild_sBuild != null)
            {
                i_cBuild_sBuild.unnetworked_Server_PlaceConstructable(BuildingWith.Item.ComponentId.Guid, worldPos, worldRot);
            }
            else
            {
                var ints = Conversions.GuidToInts(BuildingWith.Item.ComponentId.Guid);
                GetComponent<NetworkView>().RPC("Server_PlaceConstructable", RPCMode.Server, ints[0], ints[1], ints[2], ints[3], worldPos, worldRot);
            }
        }
        #endregion

        #region Build instructions

        /// <summary>
        /// Copies generated build-instruction text for the current construct and colour to the
        /// clipboard.
        /// </summary>
        public void CaptureBuildInstruction()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            SetGenerator.GenerateFrom(sb, C, _colorIndex);
            Aux.CopyToClipboard(sb.ToString());
        }

        /// <summary>
        /// Copies the generated instructions for the whole construct to the clipboard.
        /// </summary>
        public void CaptureBuildInstructions()
        {
            string text = SetGenerator.GenerateAllFrom(C);
            Aux.CopyToClipboard(text);
        }

        #endregion

        /// <summary>
        /// Asks the main construct to toggle its connection rules and returns the answer.
        /// </summary>
        public bool ConnectionRuleChangeRequest()
        {
            return GetCC().ConnectionRules.ToggleRequest();       
        }

        /// <summary>
        /// Simple mode edits decorations at the hit block on the construct that owns it. Complex
        /// mode edits them at the marker cell on C.
        /// </summary>
        public void PlaceDecoration()
        {
            if (_options.SimpleBuildMode)
            {
                if (BPlacingOn != null)
                {
                    BPlacingOn.GetConstructableOrSubConstructable().DecorationsRestricted.AddOrEditDecorations(BPlacingOn.LocalPosition);
                }
            }
            else
            {
                GetC().Decorations.AddOrEditDecorations(_markerLocalPosition);
            }
        }
    }
}
