/*
 * Draws the build-mode HUD with Unity's immediate-mode GUILayout. It has two parts: a scrollable
 * list of build commands, and a prefab panel that appears while a prefab is being captured or
 * placed. The constructor builds every command widget once, with its localised tooltip, a lambda
 * that turns the current state into label text, and a key-press element taken from the profile key
 * map. DrawBuildModeCommands is then called on each GUI pass. It re-fetches the cBuild singleton,
 * draws the list, then draws the prefab panel, passing live state into each widget's Draw and
 * acting on the returned clicks. Left clicks call into build mode, while right clicks on the
 * dismissible prompts clear the matching Show option in the MBuild_Ftd profile module. Prefab size
 * edits are gathered during layout and written back only after the panel's area is closed, clamped
 * to 1 to 100 on each axis.
 */
using System;
using SeltaVel.Common.Chunks;
using SeltaVel.Core.Help;
using UnityEngine;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Connections;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Core.UiSounds;
using Assets.Scripts.Persistence;
using Assets.Scripts.Gui;

namespace SeltaVel.Ftd.Avatar.HUD
{
	/// <summary>
	/// Keeps one persistent widget per HUD command, so tooltips and key bindings are built once and
	/// only the state value passed to Draw changes between GUI passes.
	/// </summary>
	public class HudBuildCommands
	{
		/// <summary>
		/// Pairs the H2P state with the current add/remove mode, so one widget can pick both its
		/// label and whether it is shown; TopRightOptionsList builds a new instance on every draw.
		/// </summary>
		public class PermaPlaceRemoveData
		{
			public enumH2P H2P;
			public enumAddRemove AddRemove;
		}

		/// <summary>
		/// Static and shared by all instances; every Get and Format call below passes a key
		/// together with a default English text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Avatar_HUD_BuildCommands");

		/// <summary>
		/// Reassigned from cBuild.GetSingleton() at the start of every DrawBuildModeCommands call,
		/// so the widgets act on the current build-mode instance rather than the one captured by
		/// the constructor.
		/// </summary>
		private cBuild _buildMode;

		private readonly MBuild_Ftd _buildModeOptions;

		private readonly FtdKeyMap _keyMap;

		private readonly MAdvGraphics _advGraphics;

		/// <summary>
		/// Appended through the {0} placeholder to the tooltips of exactly those prompts whose
		/// right-click handler in TopRightOptionsList turns off a Show option: cut-aways, force
		/// view, rename, copy, paste, undo, redo and erase group.
		/// </summary>
		private static string _dismiss = _locFile.Get("String_DismissThisPrompt", " <color=red>Right click to dismiss this prompt (prompts can be re-enabled in the options menu on the 'build' tab).</color>");

		/// <summary>
		/// The width, height and length bars each show one axis of the captured prefab's size,
		/// drawn between that axis's minus and plus buttons in PrefabAndSubObjectOptions.
		/// </summary>
		private UiComposite<int> _widthBar;

		private UiComposite<int> _heightBar;

		private UiComposite<int> _lengthBar;

		private readonly int _verticalMargin;

		private readonly int _verticalSize;

		private readonly int _verticalSeparation;

		private UiComposite<string> CutAway;

		private UiSelected ForceVisualisation;

		private UiSelected BuildStyle;

		private UiSelected Freeze;

		private UiSelected Rename;

		private UiComposite<string> Author;

		private UiComposite<bool> Decorations;

		/// <summary>
		/// Typed on PermaPlaceRemoveData because both its label and its AllowDisplay test need the
		/// H2P state and the add/remove mode together.
		/// </summary>
		private UiComposite<PermaPlaceRemoveData> PermaPlaceOrRemove;

		private UiComposite<DetectionView> SpecialDetectionView;

		private UiComposite<SpecialBuildView> SpecialBuilderView;

		private UiSelected Shrink;

		private UiSelected PrefabMode;

		private UiSelected SubobjectMode;

		private UiSelected ExtraFunctions;

		/// <summary>
		/// Swap, Fill, NextVehicle and PreviousVehicle take the cBuild itself as their state, so
		/// their label and AllowDisplay lambdas can query the build mode directly.
		/// </summary>
		private UiComposite<cBuild> Swap;

		private UiSelected Replace;

		private UiComposite<cBuild> Fill;

		private UiSelected Mirror;

		private UiSelected Inventory;

		private UiSelected HeadTorch;

		private UiSelected AlignOrLockRotation;

		private UiSelected ChangeRotation;

		private UiComposite<cBuild> NextVehicle;

		private UiComposite<cBuild> PreviousVehicle;

		/// <summary>
		/// Bound to the left mouse button, not to a key-map entry (see the constructor).
		/// </summary>
		private UiComposite<BuildInfo> PrimaryActionInfo;

		private UiSelected Copy;

		private UiSelected Paste;

		private UiSelected Undo;

		private UiSelected Redo;

		private UiSelected EraseBlockGroup;

		private UiComposite<IConnectionRules> ConnectionRules;

		/// <summary>
		/// Scroll position of the command list. GUILayout.BeginScrollView returns the updated
		/// position, which has to be stored here and passed back on the next pass, or the list
		/// would snap back to the top.
		/// </summary>
		private Vector2 _scroll = Vector2.zero;

		/// <summary>
		/// Requires ProfileManager.Instance to supply the MBuild_Ftd, FtdKeyMap and MAdvGraphics
		/// modules, and cBuild to have a singleton, because all of them are read while the widgets
		/// are built.
		/// </summary>
		public HudBuildCommands()
		{
			// Each bar's label is the localised prefix followed by the integer passed to Draw, for
			// example "Prefab width 12".
			_widthBar = new UiComposite<int>("prefabWidth", new ToolTip(_locFile.Get("UI_PrefabWidth_Tip", "The width of the prefab you are capturing")), new UiBar<int>(M.gfs(_locFile.Get("UI_PrefabWidth_Bar", "Prefab width "), (int i) => i), M.m((int I) => 0f))
			{
				SpaceForImage = true,
				EnsureHeight = Height.KeyHeight
			});
			_heightBar = new UiComposite<int>("prefabHeight", new ToolTip(_locFile.Get("UI_PrefabHeight_Tip", "The height of the prefab you are capturing")), new UiBar<int>(M.gfs(_locFile.Get("UI_PrefabHeight_Bar", "Prefab height "), (int i) => i), M.m((int I) => 0f))
			{
				SpaceForImage = true,
				EnsureHeight = Height.KeyHeight
			});
			_lengthBar = new UiComposite<int>("prefabLength", new ToolTip(_locFile.Get("UI_PrefabLength_Tip", "The length of the prefab you are capturing")), new UiBar<int>(M.gfs(_locFile.Get("UI_PrefabLength_Bar", "Prefab length "), (int i) => i), M.m((int I) => 0f))
			{
				SpaceForImage = true,
				EnsureHeight = Height.KeyHeight
			});
			// The state type is string only to satisfy the widget; TopRightOptionsList draws it
			// with an empty string and the text is fixed.
			CutAway = new UiComposite<string>("cutAway", new ToolTip(_locFile.Format("UI_CutAways_Tip", "Enable cut-aways. These are nice for taking interesting screenshots and showing people how your vehicle works.{0}", new object[1] { _dismiss })), new UiText<string>(M.m(_locFile.Get("UI_CutAways_Desc", "Configure cut away views.")))
			{
				SpaceForImage = true
			});
			ForceVisualisation = new UiSelected("forceVis", new ToolTip(_locFile.Format("UI_ForceVisualisation_Tip", "Enable the viewing of propulsion / lift and all other forces on the vehicle.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_ForceVisualisation_RemoveView", "Remove view of propulsive forces") : _locFile.Get("UI_ForceVisualisation_View", "View propulsive forces.")))
			{
				SpaceForImage = true
			});
			BuildStyle = new UiSelected("buildStyle", new ToolTip(_locFile.Get("UI_BuildStyle_Tip", "Change between mouse-based building and keyboard-based building.")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_BuildStyle_KeyBased", "Swap to key-based") : _locFile.Get("UI_BuildStyle_MouseBased", "Swap to mouse-based")))
			{
				SpaceForImage = true
			});
			Freeze = new UiSelected("freeze", new ToolTip(_locFile.Get("UI_Freeze_Tip", "Freeze the vehicle to make building more controlled")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Freeze_Unfreeze", "Unfreeze vehicle") : _locFile.Get("UI_Freeze_Freeze", "Freeze vehicle")))
			{
				SpaceForImage = true
			});
			((UiSelected)Freeze).AllowDisplay = M.m((bool b) => InstanceSpecification.i.Header.AreVehiclesFreezable());
			Rename = new UiSelected("rename", new ToolTip(_locFile.Format("UI_Rename_Tip", "Rename the block you are hovering over. This can be useful for filtering the blocks that an ACB affects.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Rename_Desc", "Rename block")))
			{
				SpaceForImage = true
			});
			Author = new UiComposite<string>("author", new ToolTip(_locFile.Get("UI_Author_Tip", "This is the authoring information about the part of the vehicle you are currently building on.")), new UiText<string>(M.m((string I) => I))
			{
				SpaceForImage = false
			});
			Decorations = new UiComposite<bool>("decorations", new ToolTip(_locFile.Get("UI_Decorations_Tip", "Place a new decoration and edit existing decorations")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Decorations_Available", "Place/edit decoration") : _locFile.Get("UI_Decorations_Unavailable", "Decorations not available here")))
			{
				SpaceForImage = true
			});
			// Label choice: idle with add or paint gives "Activate perma-build", idle with remove
			// gives "Activate perma-remove", place gives "Leave perma-build" and remove gives
			// "Leave perma-remove". Any other combination returns an empty string, and the
			// AllowDisplay set in the constructor hides the idle cases that would produce it.
			PermaPlaceOrRemove = new UiComposite<PermaPlaceRemoveData>("placeRemove", new ToolTip(_locFile.Get("UI_PlaceRemove_Tip", "Either place blocks in every available position, or remove all existing blocks.")), new UiText<PermaPlaceRemoveData>(M.m(delegate(PermaPlaceRemoveData b)
			{
				if (b.H2P == enumH2P.idle)
				{
					if (b.AddRemove == enumAddRemove.add || b.AddRemove == enumAddRemove.paint)
					{
						return _locFile.Get("UI_PlaceRemove_ActivatePermaBuild", "Activate perma-build");
					}
					if (b.AddRemove == enumAddRemove.remove)
					{
						return _locFile.Get("UI_PlaceRemove_ActivatePermaRemove", "Activate perma-remove");
					}
				}
				else
				{
					if (b.H2P == enumH2P.place)
					{
						return _locFile.Get("UI_PlaceRemove_LeavePermaBuild", "Leave perma-build");
					}
					if (b.H2P == enumH2P.remove)
					{
						return _locFile.Get("UI_PlaceRemove_LeavePermaRemove", "Leave perma-remove");
					}
				}
				return "";
			}))
			{
				SpaceForImage = true
			});
			// Each label names the current detection range and the next one in the sequence Heat,
			// Visible, Radar, PassiveRadar, Sonar, PassiveSonar, WirelessSnoop, then off. Any
			// value not listed, such as None, falls through to the generic "Cycle" prompt. This
			// lambda only produces text.
			SpecialDetectionView = new UiComposite<DetectionView>("detView", new ToolTip(_locFile.Get("UI_DetectionRanges_Tip", "View different detection ranges")), new UiText<DetectionView>(M.m(delegate(DetectionView v)
			{
				if (v == DetectionView.Heat)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingHeat", "Viewing heat. Cycle to view visible detection range");
				}
				if (v == DetectionView.Visible)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingVisible", "Viewing visible. Cycle to view radar range");
				}
				if (v == DetectionView.Radar)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingRadar", "Viewing radar. Cycle to view passive radar range");
				}
				if (v == DetectionView.PassiveRadar)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingPassiveRadar", "Viewing passive radar. Cycle to view sonar range");
				}
				if (v == DetectionView.Sonar)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingSonar", "Viewing sonar. Cycle to view passive sonar range");
				}
				if (v == DetectionView.PassiveSonar)
				{
					return _locFile.Get("UI_DetectionRanges_ViewingPassiveSonar", "Viewing passive sonar. Cycle to view wireless snoop range");
				}
				return (v != DetectionView.WirelessSnoop) ? _locFile.Get("UI_DetectionRanges_Cycle", "Cycle through detection ranges") : _locFile.Get("UI_DetectionRanges_ViewingWireless", "Viewing wireless snoop range.Cycle to disable detection view");
			}))
			{
				SpaceForImage = true
			});
			// None prompts the first view; each later view names the one that follows. Any value
			// not tested explicitly other than WithMimics falls through to the surface-components
			// text, so that view has no test of its own.
			SpecialBuilderView = new UiComposite<SpecialBuildView>("specView", new ToolTip(_locFile.Get("UI_SpecialBuildViews_Tip", "View different special build views")), new UiText<SpecialBuildView>(M.m(delegate(SpecialBuildView v)
			{
				if (v == SpecialBuildView.None)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewBlockDensity", "To view block density");
				}
				if (v == SpecialBuildView.BlockDensity)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewingDensity", "Viewing density- cycle to view forwards drag");
				}
				if (v == SpecialBuildView.ForwardsDrag)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewingDrag", "Viewing drag- cycle to view block cost density");
				}
				if (v == SpecialBuildView.BuildCostDensity)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewingCostDensity", "Viewing cost density- cycle to view no structural ");
				}
				if (v == SpecialBuildView.UselessForStructure)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewingNoStructural", "Viewing no structural- cycle to view only important");
				}
				if (v == SpecialBuildView.OnlyConnectionRulePoints)
				{
					return _locFile.Get("UI_SpecialBuildViews_ViewingOnlyImportant", "Viewing only important blocks- cycle to view surfaces");
				}
				return (v != SpecialBuildView.WithMimics) ? _locFile.Get("UI_SpecialBuildViews_ViewingSurfaceComponents", "Viewing surface components- cycle to view mimics") : _locFile.Get("UI_SpecialBuildViews_ViewingMimics", "Viewing mimics- cycle to return to normal view");
			}))
			{
				SpaceForImage = true
			});
			Shrink = new UiSelected("shrink", new ToolTip(_locFile.Get("UI_Shrink_Tip", "Shrink the blocks of the vehicle to allow better visibility")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Shrink_UnshrinkBlocks", "Unshrink blocks") : _locFile.Get("UI_Shrink_ShrinkBlocks", "Shrink blocks for a better view")))
			{
				SpaceForImage = true
			});
			PrefabMode = new UiSelected("prefab", new ToolTip(_locFile.Get("UI_Prefab_Tip", "Enter prefab mode which allows the saving and reuse of large chunks of the vehicle.")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Prefab_InMode", "Now in prefab mode") : _locFile.Get("UI_Prefab_PrefabMode", "Prefab mode")))
			{
				SpaceForImage = true
			});
			SubobjectMode = new UiSelected("subobject", new ToolTip(_locFile.Get("UI_SubObject_Tip", "Load and save sub objects")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_SubObject_InMode", "Now in sub-object mode") : _locFile.Get("UI_SubObject_SaveLoad", "Sub-object save/load")))
			{
				SpaceForImage = true
			});
			ExtraFunctions = new UiSelected("extra", new ToolTip(_locFile.Get("UI_Extra_Tip", "View all sorts of extra functions and get a mouse cursor")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Extra_DisplayingFunctions", "Displaying extra functions") : _locFile.Get("UI_Extra_ExtraFunctions", "Extra functions")))
			{
				SpaceForImage = true
			});
			Swap = new UiComposite<cBuild>("swap", new ToolTip(_locFile.Get("UI_Swap_Tip", "Swap to the block under the cursor")), new UiText<cBuild>(M.m((cBuild b) => _locFile.Get("UI_Swap_Desc", "Swap to block under cursor")))
			{
				SpaceForImage = true
			});
			((UiComposite<cBuild>)Swap).AllowDisplay = M.m((cBuild b) => b.GetBlockUnderCursor() != null);
			Replace = new UiSelected("replace", new ToolTip(_locFile.Get("UI_Replace_Tip", "Replace the blocks, instead of removing them, by holding this key when you build.")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Replace_ReplaceBlocks", "Replacing blocks (instead of just removing them)") : _locFile.Get("UI_Replace_HoldToReplace", "Hold to replace")))
			{
				SpaceForImage = true
			});
			Fill = new UiComposite<cBuild>("fill", new ToolTip(_locFile.Get("UI_Fill_Tip", "Fill")), new UiText<cBuild>(M.m((cBuild b) => _locFile.Get("UI_Fill_Desc", "Flood fill area (may not be possible)")))
			{
				SpaceForImage = true
			});
			Mirror = new UiSelected("mirror", new ToolTip(_locFile.Get("LayDown", "Lay down a mirror")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Mirror_MoveRemove", "Move/remove mirror") : _locFile.Get("UI_Mirror_Activate", "Activate mirror building")))
			{
				SpaceForImage = true
			});
			Inventory = new UiSelected("inv", new ToolTip(_locFile.Get("UI_Inv_Tip", "Open inventory")), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Inv_Desc", "Open inventory")))
			{
				SpaceForImage = true
			});
			HeadTorch = new UiSelected("torch", new ToolTip(_locFile.Get("UI_Torch_Tip", "Activate your head torch")), new UiText<bool>(M.m((bool b) => b ? _locFile.Get("UI_Torch_Deactivate", "Deactivate head torch") : _locFile.Get("UI_Torch_Activate", "Activate head torch")))
			{
				SpaceForImage = true
			});
			// The text does not depend on the state, and TopRightOptionsList always draws this
			// command with false.
			AlignOrLockRotation = new UiSelected("align", new ToolTip(_locFile.Get("UI_Align_Tip", "Align or lock rotation")), new UiText<bool>(M.m(delegate(bool b)
			{
				return _locFile.Get("UI_Align_Desc", "Align block with camera");
			}))
			{
				SpaceForImage = true
			});
			ChangeRotation = new UiSelected("rot", new ToolTip(_locFile.Get("UI_Rotation_Tip", "Change rotation")), new UiText<bool>(M.m(delegate(bool b)
			{
				if (b)
				{
					return _locFile.Get("UI_Rotation_Buttons", "Change orientation of placement with <b>WS AD QE</b>");
				}
				return _locFile.Get("UI_Rotation_HoldToChange", "Hold to change orientation of placement");
			}))
			{
				SpaceForImage = true
			});
			// On a subconstruct, text appears only when more than one subconstruct exists, so
			// there is another to move to. On the main construct, the "this" text takes priority
			// while the build marker is on a turret; otherwise at least one subconstruct must
			// exist. Every other case yields an empty label.
			NextVehicle = new UiComposite<cBuild>("nextVehi", new ToolTip(_locFile.Get("UI_NextVehicle_Tip", "Next vehicle")), new UiText<cBuild>(M.m(delegate(cBuild b)
			{
				if (b.GetC().GetConstructableType() == enumConstructableTypes.subconstructable)
				{
					if (b.GetCC().AllBasicsRestricted.SubConstructList.Count > 1)
					{
						return _locFile.Get("UI_NextVehicle_EditNext", "To edit next turret/spinner");
					}
				}
				else
				{
					if (b.AmITryingToBuildOnATurret())
					{
						return _locFile.Get("UI_NextVehicle_EditThis", "To edit this turret/spinner press");
					}
					if (b.GetCC().AllBasicsRestricted.SubConstructList.Count >= 1)
					{
						return _locFile.Get("UI_NextVehicle_EditA", "To edit a turret/spinner");
					}
				}
				return "";
			}))
			{
				SpaceForImage = true
			});
			// Visible only while editing a subconstructable (see the AllowDisplay in the
			// constructor), where the action returns to the hull.
			PreviousVehicle = new UiComposite<cBuild>("prevVehi", new ToolTip(_locFile.Get("UI_PreviousVehicle_Tip", "Previous vehicle")), new UiText<cBuild>(M.m((cBuild b) => _locFile.Get("UI_PreviousVehicle_Desc", "To return to editing hull")))
			{
				SpaceForImage = true
			});
			// Shows nothing when ItemName is null or empty. Remove, place and impossible placement
			// are bold and coloured red, green and blue. Free paint ignores the name, prefab modes
			// show the name unchanged, and enemy territory shows the name in red. Any other mode
			// yields an empty string.
			PrimaryActionInfo = new UiComposite<BuildInfo>("primaryAction", new ToolTip(_locFile.Get("UI_PrimaryAction_Tip", "Information on the primary action")), new UiText<BuildInfo>(M.m(delegate(BuildInfo I)
			{
				if (!string.IsNullOrEmpty(I.ItemName))
				{
					if (I.AddRemove == enumAddRemove.remove)
					{
						return Strings.ColorThisString(_locFile.Format("UI_PrimaryAction_Remove", "<b>Remove {0}</b>", I.ItemName), Color.red);
					}
					if (I.AddRemove == enumAddRemove.add)
					{
						return Strings.ColorThisString(_locFile.Format("UI_PrimaryAction_Place", "<b>Place {0}</b>", I.ItemName), Color.green);
					}
					if (I.AddRemove == enumAddRemove.neither)
					{
						return Strings.ColorThisString(_locFile.Format("UI_PrimaryAction_PlacementImpossible", "<b>Placement of {0} not possible</b>", I.ItemName), Color.blue);
					}
					if (I.AddRemove == enumAddRemove.paint)
					{
						return _locFile.Get("UI_PrimaryAction_FreePaint", "Free paint");
					}
					if (I.AddRemove == enumAddRemove.placesubconstructable)
					{
						return _locFile.Format("UI_PrimaryAction_Place2", "Place {0}", I.ItemName);
					}
					if (I.AddRemove == enumAddRemove.cannotAfford)
					{
						return _locFile.Format("UI_PrimaryAction_CannotAfford", "Cannot afford {0}", I.ItemName);
					}
					if (I.AddRemove == enumAddRemove.placeprefab)
					{
						return I.ItemName;
					}
					if (I.AddRemove == enumAddRemove.getprefab)
					{
						return I.ItemName;
					}
					if (I.AddRemove == enumAddRemove.ENEMY_TERRITORY)
					{
						return Strings.ColorThisString(I.ItemName, Color.red);
					}
				}
				return "";
			}))
			{
				SpaceForImage = true
			});
			Copy = new UiSelected("copy", new ToolTip(_locFile.Format("UI_Copy_Tip", "Copy the settings from the currently hovered block.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Copy_Desc", "Copy settings from hovered block")))
			{
				SpaceForImage = true
			});
			Paste = new UiSelected("paste", new ToolTip(_locFile.Format("UI_Paste_Tip", "Paste copied settings into the currently hovered block.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Paste_Desc", "Paste copied settings into hovered block")))
			{
				SpaceForImage = true
			});
			Undo = new UiSelected("undo", new ToolTip(_locFile.Format("UI_Undo_Tip", "Revert last build action.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Undo_Desc", "Undo")))
			{
				SpaceForImage = true
			});
			Redo = new UiSelected("redo", new ToolTip(_locFile.Format("UI_Redo_Tip", "Perform last reverted build action.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_Redo_Desc", "Redo")))
			{
				SpaceForImage = true
			});
			EraseBlockGroup = new UiSelected("eraseGroup", new ToolTip(_locFile.Format("UI_EraseGroup_Tip", "Erase all blocks in the selected connected block group.{0}", new object[1] { _dismiss })), new UiText<bool>(M.m((bool b) => _locFile.Get("UI_EraseGroup_Desc", "Erase block group")))
			{
				SpaceForImage = true
			});
			// Three states: rules inactive (warning); active and requested (normal); active but
			// not requested, which this label attributes to recent damage forcing the rules on.
			ConnectionRules = new UiComposite<IConnectionRules>("connectionMode", new ToolTip(_locFile.Get("UI_ConnectionMode_Tip", "Toggle the application of connection rules. When connection rules are de-activated you can place blocks anywhere and they will simply alert you by glowing red if they will eventually fall off.")), (IUiSinglePrimary<IConnectionRules>)new UiText<IConnectionRules>(M.m(delegate(IConnectionRules b)
			{
				if (!b.RulesAreActive)
				{
					return _locFile.Get("UI_ConnectionRules_Off", "Connection rules are off\n<color=red>Avoid damage at all costs!</color>");
				}
				return b.RulesAreRequested ? _locFile.Get("UI_ConnectionRules_On", "Connection rules are on") : _locFile.Get("UI_ConnectionRules_OnForced", "<color=red>Recent damage forced the rules to be enabled</color>");
			}))
			{
				SpaceForImage = true
			});
			// These references are stored once; _buildMode alone is refreshed later, in
			// DrawBuildModeCommands.
			_buildMode = cBuild.GetSingleton();
			_buildModeOptions = ProfileManager.Instance.GetModule<MBuild_Ftd>();
			_keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
			_advGraphics = ProfileManager.Instance.GetModule<MAdvGraphics>();
			_verticalMargin = Screen.height - 5;
			_widthBar.AddElement(new UiDefWrapper<int>(FtdUiDefs.PrefabWidth));
			// Separation is one HUD key dimension plus 5 pixels; with a 32-pixel key that gives
			// 37.
			_verticalSeparation = (int)ConsoleStyles.Instance.HudKeyDimension + 5;
			_verticalSize = (int)ConsoleStyles.Instance.HudKeyDimension;
			// Each command gets a key-press element looked up from the key map, so its displayed
			// key hint follows the player's bindings.
			CutAway.AddElement(new UiKeyPress<string>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Cutaways)));
			ForceVisualisation.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.ForceVisualisation)));
			BuildStyle.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.BuildStyle)));
			Freeze.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Freeze)));
			SpecialDetectionView.AddElement(new UiKeyPress<DetectionView>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.DetectionView)));
			SpecialBuilderView.AddElement(new UiKeyPress<SpecialBuildView>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.SpecialView)));
			Shrink.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.ShrinkBlocks)));
			PrefabMode.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.PrefabModeKey)));
			SubobjectMode.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.SubObjectModeKey)));
			Swap.AddElement(new UiKeyPress<cBuild>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Swap)));
			Replace.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Replace)));
			Fill.AddElement(new UiKeyPress<cBuild>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Fill)));
			Mirror.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Mirror)));
			HeadTorch.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Torch)));
			// The inventory command uses the key bound to SeatInputAtIndex0, not a dedicated
			// inventory key.
			Inventory.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.SeatInputAtIndex0)));
			ExtraFunctions.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.ExtraFunctionality)));
			AlignOrLockRotation.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.AlignOrLockTurretRotation)));
			ChangeRotation.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.TurretRotation)));
			NextVehicle.AddElement(new UiKeyPress<cBuild>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.NextVehicle)));
			((UiComposite<cBuild>)NextVehicle).AllowDisplay = M.m((cBuild b) => b.GetC().Main.AllBasicsRestricted.SubConstructList.Count > 0);
			PreviousVehicle.AddElement(new UiKeyPress<cBuild>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.PreviousVehicle)));
			((UiComposite<cBuild>)PreviousVehicle).AllowDisplay = M.m((cBuild b) => b.GetC().GetConstructableType() == enumConstructableTypes.subconstructable);
			// A fixed binding: left mouse with no modifier, matching the primary build action.
			PrimaryActionInfo.AddElement(new UiKeyPress<BuildInfo>(new KeyDef(KeyCode.Mouse0, KeyMod.None)));
			PermaPlaceOrRemove.AddElement(new UiKeyPress<PermaPlaceRemoveData>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.PlaceOrRemove)));
			((UiComposite<PermaPlaceRemoveData>)PermaPlaceOrRemove).AllowDisplay = M.m((PermaPlaceRemoveData I) => I.H2P != enumH2P.idle || (I.AddRemove == enumAddRemove.add || I.AddRemove == enumAddRemove.remove || I.AddRemove == enumAddRemove.paint));
			Rename.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Rename)));
			Copy.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Copy)));
			Paste.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Paste)));
			Undo.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Undo)));
			Redo.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Redo)));
			EraseBlockGroup.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.EraseBlockGroup)));
			ConnectionRules.AddElement(new UiKeyPress<IConnectionRules>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.ToggleConnectionRules)));
			Decorations.AddElement(new UiKeyPress<bool>(((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.Decorate)));
		}

		/// <summary>
		/// Wraps the bound key's text in bold through the String_Key format; with the default text
		/// and a key shown as "F", the result is "&lt;b&gt;F&lt;/b&gt;".
		/// </summary>
		private string K(KeyInputsFtd key)
		{
			return _locFile.Format("String_Key", "<b>{0}</b>", ((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(key).ToString());
		}

		/// <summary>
		/// Entry point for each GUI pass. Without a build marker or a construct it draws nothing.
		/// This guard is what lets TopRightOptionsList read buildMarker.mirror and C.Main without
		/// null checks. The command list is laid out before the prefab panel.
		/// </summary>
		public void DrawBuildModeCommands(BuildInfo info)
		{
			_buildMode = cBuild.GetSingleton();
			if ((UnityEngine.Object)_buildMode.buildMarker == (UnityEngine.Object)null || _buildMode.C == null)
			{
				return;
			}
			TopRightOptions(info);
			PrefabAndSubObjectOptions(info);
		}

		/// <summary>
		/// Shown only while the mouse cursor is locked, since the panel buttons cannot be clicked
		/// until it is freed.
		/// </summary>
		private void DisplayMessage()
		{
			if (!StaticOptionsManager.ShowMouseCursor)
			{
				GUILayout.Label(_locFile.Get("Label_PressMiddleMouseButton", "<i>Press middle mouse button to unlock the mouse cursor to interact here</i>"), ConsoleStyles.Instance.Styles.Display.DisplayText.Style);
			}
		}

		/// <summary>
		/// Draws the prefab panel only for getprefab (capture, with size controls) or placeprefab
		/// (valid prefab only); any other mode returns without drawing.
		/// </summary>
		private void PrefabAndSubObjectOptions(BuildInfo info)
		{
			int width = Screen.width;
			int height = Screen.height;
			// Panel spans 40% to 60% of the screen width and the bottom 30% of its height; on
			// 1920x1080 that is x 768, y 756, 384 wide and 324 high.
			Rect screenRect = new Rect((float)width * 0.4f, (float)height * 0.7f, (float)width * 0.2f, (float)height * 0.3f);
			cBuild singleton = cBuild.GetSingleton();
			if (info.AddRemove == enumAddRemove.getprefab)
			{
				SavedSubObject loadPrefab = singleton.BuildingWith.Prefab;
				if (loadPrefab != null)
				{
					// The size is edited in this local and stored back through
					// loadPrefab.Dimensions after layout.
					Vector3i Dimensions = loadPrefab.Dimensions;
					// Minus buttons for axes already at 1 are tinted half-transparent grey, since
					// the clamp below would undo any decrease.
					Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					FtdUiDefs.PrefabWidthRemove.BackgroundTint = ((Dimensions.x != 1) ? Color.white : color);
					FtdUiDefs.PrefabHeightRemove.BackgroundTint = ((Dimensions.y != 1) ? Color.white : color);
					FtdUiDefs.PrefabLengthRemove.BackgroundTint = ((Dimensions.z != 1) ? Color.white : color);
					// The chained assignment sets both width and height overrides of all six axis
					// buttons to the HUD key dimension, making them square and the same size as
					// key icons; heightOverride just receives that same value.
					int heightOverride = (FtdUiDefs.PrefabWidthRemove.WidthOverride = (FtdUiDefs.PrefabWidthRemove.HeightOverride = (FtdUiDefs.PrefabWidthAdd.HeightOverride = (FtdUiDefs.PrefabWidthAdd.WidthOverride = (FtdUiDefs.PrefabHeightRemove.HeightOverride = (FtdUiDefs.PrefabHeightRemove.WidthOverride = (FtdUiDefs.PrefabHeightAdd.HeightOverride = (FtdUiDefs.PrefabHeightAdd.WidthOverride = (FtdUiDefs.PrefabLengthRemove.HeightOverride = (FtdUiDefs.PrefabLengthRemove.WidthOverride = (FtdUiDefs.PrefabLengthAdd.HeightOverride = (FtdUiDefs.PrefabLengthAdd.WidthOverride = (int)ConsoleStyles.Instance.HudKeyDimension))))))))))));
					// Three rows follow, each laid out as minus button, bar, plus button, for
					// width, height and length in that order.
					GUILayout.BeginArea(screenRect);
					GUILayout.BeginVertical((GUIStyle)ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style);
					DisplayMessage();
					GUILayout.BeginHorizontal();
					InputType widthRemove = FtdUiDefs.PrefabWidthRemove.DisplayButton();
					_widthBar.Draw(loadPrefab.Dimensions.x);
					InputType widthAdd = FtdUiDefs.PrefabWidthAdd.DisplayButton();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
					InputType heightRemove = FtdUiDefs.PrefabHeightRemove.DisplayButton();
					_heightBar.Draw(loadPrefab.Dimensions.y);
					InputType heightAdd = FtdUiDefs.PrefabHeightAdd.DisplayButton();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
					InputType lengthRemove = FtdUiDefs.PrefabLengthRemove.DisplayButton();
					_lengthBar.Draw(loadPrefab.Dimensions.z);
					InputType lengthAdd = FtdUiDefs.PrefabLengthAdd.DisplayButton();
					GUILayout.EndHorizontal();
					DisplayPrefabOptions(loadPrefab, displayCapture: true);
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
					GUILayout.EndArea();
					// An input type of 0 means the button was not used. Normal steps by 1 and any
					// other input type steps by 5; applying the changes after EndArea keeps the
					// layout calls balanced.
					if (widthRemove != 0)
					{
						Dimensions.x -= ((widthRemove == InputType.Normal) ? 1 : 5);
					}
					if (widthAdd != 0)
					{
						Dimensions.x += ((widthAdd == InputType.Normal) ? 1 : 5);
					}
					if (heightRemove != 0)
					{
						Dimensions.y -= ((heightRemove == InputType.Normal) ? 1 : 5);
					}
					if (heightAdd != 0)
					{
						Dimensions.y += ((heightAdd == InputType.Normal) ? 1 : 5);
					}
					if (lengthRemove != 0)
					{
						Dimensions.z -= ((lengthRemove == InputType.Normal) ? 1 : 5);
					}
					if (lengthAdd != 0)
					{
						Dimensions.z += ((lengthAdd == InputType.Normal) ? 1 : 5);
					}
					// Example: x = 3 with a non-Normal remove gives -2, which the clamp raises to
					// 1; 98 plus 5 gives 103, which becomes 100.
					Dimensions.x = Clamping.Clamp(Dimensions.x, 1, 100);
					Dimensions.y = Clamping.Clamp(Dimensions.y, 1, 100);
					Dimensions.z = Clamping.Clamp(Dimensions.z, 1, 100);
					loadPrefab.Dimensions = Dimensions;
				}
			}
			else
			{
				// Any mode other than getprefab and placeprefab draws no panel.
				if (info.AddRemove != enumAddRemove.placeprefab)
				{
					return;
				}
				SavedSubObject placingPrefab = singleton.BuildingWith.Prefab;
				// While placing, the panel is drawn only for a valid prefab, and it has no size
				// controls.
				if (placingPrefab != null && placingPrefab.IsValid)
				{
					GUILayout.BeginArea(screenRect);
					GUILayout.BeginVertical((GUIStyle)ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style);
					DisplayMessage();
					DisplayPrefabOptions(placingPrefab, displayCapture: false);
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
					GUILayout.EndArea();
				}
			}
		}

		/// <summary>
		/// Draws one row of centred buttons. Save and clear appear only for a valid prefab; erase
		/// and capture appear only in capture mode while nothing valid has been captured; load
		/// always appears.
		/// </summary>
		private void DisplayPrefabOptions(SavedSubObject prefab, bool displayCapture)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (prefab.IsValid)
			{
				InputType saveInput = FtdUiDefs.SavePrefab.DisplayButton();
				InputType clearInput = FtdUiDefs.ClearPrefab.DisplayButton();
				if (saveInput != 0)
				{
					BlueprintFolder prefabFolder = GameFolders.GetPrefabFolder();
					// Opens a save dialog on the prefab folder. The file model is built from the
					// prefab's blueprint under the chosen name, and the prefab takes that name
					// only when the callback's flag is true. The suggested name is the prefab's
					// own name, or "New prefab" when it has none.
					GuiPopUp.Instance.Add((IPopup)new PopupTreeViewSave<BlueprintFileModel>(_locFile.Get("Popup_SavePrefab", "Save prefab"), (ITreeSelectorGuiElement)FtdGuiUtils.GetFileBrowserFor(prefabFolder), (Action<string, bool>)delegate(string s, bool b)
					{
						if (b)
						{
							prefab.Name = s;
						}
					}, (Func<string, BlueprintFileModel>)((string s) => GetPrefabFileModel(prefab, s)), string.IsNullOrEmpty(prefab.Name) ? _locFile.Get("Popup_SavePrefab_Desc", "New prefab") : prefab.Name));
				}
				if (clearInput != 0)
				{
					// Replaces the prefab with an empty SavedSubObject built from null that keeps
					// the old dimensions, so the capture box stays the same size after clearing.
					cBuild.GetSingleton().SetLoadPrefab(new SavedSubObject(null)
					{
						Dimensions = prefab.Dimensions
					});
				}
			}
			// displayCapture is true only on the getprefab path, so erase and capture are never
			// offered while placing.
			if (displayCapture && !prefab.IsValid)
			{
				InputType eraseInput = FtdUiDefs.EraseArea.DisplayButton();
				if (eraseInput != 0)
				{
					cBuild.GetSingleton().EraseArea();
				}
				InputType captureInput = FtdUiDefs.CapturePrefab.DisplayButton();
				if (captureInput != 0)
				{
					cBuild.GetSingleton().FillPrefab();
				}
			}
			InputType loadInput = FtdUiDefs.LoadPrefab.DisplayButton();
			if (loadInput != 0)
			{
				BlueprintFolder folder = GameFolders.GetPrefabFolder();
				// When the callback's flag is true, loads the chosen blueprint file from the
				// prefab folder, wraps it in a SavedSubObject named after that file and hands it
				// to build mode.
				GuiPopUp.Instance.Add((IPopup)new PopupTreeView(_locFile.Get("Popup_LoadPrefab", "Load prefab"), (ITreeSelectorGuiElement)FtdGuiUtils.GetFileBrowserFor(folder), (Action<string, bool>)delegate(string s, bool b)
				{
					if (b)
					{
						cBuild singleton = cBuild.GetSingleton();
						Blueprint saveData = folder.GetFile(s, true).Load(true);
						SavedSubObject loadedPrefab = new SavedSubObject(saveData)
						{
							Name = s
						};
						singleton.SetLoadPrefab(loadedPrefab);
					}
				}));
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Builds the file model that the save dialog writes, from the prefab's blueprint and the
		/// chosen name.
		/// </summary>
		private BlueprintFileModel GetPrefabFileModel(SavedSubObject prefab, string name)
		{
			BlueprintFileModel result = BlueprintFileModelHelp.GenerateBlueprintFileModel(prefab.Blueprint, name);
			return result;
		}

		/// <summary>
		/// The area starts at the left border, halfway down the screen, and reaches to the bottom
		/// border less one border width. It is 400 pixels wide with the cursor shown and 800
		/// without. The primary-action line sits above the scroll view so it never scrolls away.
		/// </summary>
		private void TopRightOptions(BuildInfo info)
		{
			int width = (StaticOptionsManager.ShowMouseCursor ? 400 : 800);
			GUILayout.BeginArea(new Rect(ConsoleStyles.Instance.BorderPixels, (float)Screen.height * 0.5f, width, (float)Screen.height * 0.5f - ConsoleStyles.Instance.BorderPixels));
			PrimaryActionInfo.Draw(info);
			// The vertical scrollbar and the window background are shown only while the cursor is
			// free; otherwise the list is drawn bare.
			_scroll = GUILayout.BeginScrollView(_scroll, false, false, GUIStyle.none, (GUIStyle)(StaticOptionsManager.ShowMouseCursor ? GUI.skin.verticalScrollbar : GUIStyle.none), Array.Empty<GUILayoutOption>());
			GUILayout.BeginVertical((GUIStyle)(StaticOptionsManager.ShowMouseCursor ? ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style : GUIStyle.none));
			TopRightOptionsList(info);
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			// With the cursor locked the list cannot be scrolled by mouse, so a hint names the
			// ExtraFunctionality key, which frees the cursor.
			if (!StaticOptionsManager.ShowMouseCursor)
			{
				string text = _locFile.Format("String_ScrollDown", "<i>Press <color=cyan>{0}</color> to scroll down...</i>", ((KeyMap<KeyInputsFtd>)_keyMap).GetKeyDef(KeyInputsFtd.ExtraFunctionality).ToString(false));
				StylePlus displayText = ConsoleStyles.Instance.Styles.Display.DisplayText;
				// Sets left justification before laying out the hint text.
				displayText.JustifyOnceOff = TextAnchor.MiddleLeft;
				displayText.Layout(text, null);
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// The order of the draws below is the order of the entries in the list. Each widget gets
		/// the current state, and a left click triggers the matching build-mode call.
		/// </summary>
		private void TopRightOptionsList(BuildInfo info)
		{
			// The state shown is the cursor flag itself, and a left click flips it.
			if (ExtraFunctions.Draw(StaticOptionsManager.ShowMouseCursor).LeftClicked())
			{
				StaticOptionsManager.ShowMouseCursor = !StaticOptionsManager.ShowMouseCursor;
			}
			MainConstruct mainConstruct = _buildMode.GetCC();
			if (mainConstruct != null)
			{
				((UiComposite<IConnectionRules>)ConnectionRules).ColorChange = ((!mainConstruct.ConnectionRules.RulesAreRequested) ? ColorChange.Red : ColorChange.Default);
				if (!mainConstruct.ConnectionRules.RulesCanBeDeactivated())
				{
					((UiComposite<IConnectionRules>)ConnectionRules).ColorChange = ColorChange.White;
				}
				if (((UiComposite<IConnectionRules>)ConnectionRules).Draw(mainConstruct.ConnectionRules).LeftClicked())
				{
					mainConstruct.ConnectionRules.ToggleRequest();
				}
			}
			AllConstruct construct = _buildMode.GetC();
			if (construct != null)
			{
				// Red when decorations already exist at the hovered cell, White when there is
				// neither a block nor a decoration, Default when only a block is there. The label
				// switches to "not available" only when both are absent.
				Vector3i hoveredBlockPosition = _buildMode.GetHoveredBlockPosition();
				bool blockHere = construct.AllBasics.GetBlockViaLocalPosition(hoveredBlockPosition) != null;
				bool decorationsHere = construct.Decorations.AreDecorationsHere(hoveredBlockPosition);
				((UiComposite<bool>)Decorations).ColorChange = (decorationsHere ? ColorChange.Red : ((!blockHere) ? ColorChange.White : ColorChange.Default));
				if (((UiComposite<bool>)Decorations).Draw(blockHere | decorationsHere).LeftClicked())
				{
					_buildMode.PlaceDecoration();
				}
			}
			// The state comes from the stored module, while the click re-fetches MAdvGraphics from
			// the profile manager before flipping the torch flag.
			if (((UiSelected)HeadTorch).Draw(_advGraphics.EnableHeadTorch).LeftClicked())
			{
				MAdvGraphics module = ProfileManager.Instance.GetModule<MAdvGraphics>();
				module.EnableHeadTorch = !module.EnableHeadTorch;
			}
			if (((UiSelected)Inventory).Draw(false).LeftClicked())
			{
				_buildMode.ToggleInventory();
			}
			if (((UiSelected)AlignOrLockRotation).Draw(false).LeftClicked())
			{
				_buildMode.LockRotation();
			}
			((UiSelected)ChangeRotation).Draw(_buildMode.tabHeld);
			// Mirror building counts as active whenever the mirror mode is non-zero.
			if (((UiSelected)Mirror).Draw(_buildMode.buildMarker.mirror.MirrorMode != 0).LeftClicked())
			{
				_buildMode.PlaceMirror();
			}
			if (((UiComposite<cBuild>)Fill).Draw(_buildMode).LeftClicked())
			{
				_buildMode.RequestFill();
			}
			((UiSelected)Replace).Draw(_buildMode.shiftHeld);
			if (((UiComposite<cBuild>)Swap).Draw(_buildMode).LeftClicked())
			{
				_buildMode.SwapBlock();
			}
			if (((UiSelected)Shrink).Draw(_buildMode.C.Main.ChunkControls.ShrinkMeshes).LeftClicked())
			{
				_buildMode.ShrinkBlocks();
			}
			// Shown as selected in either prefab mode. A click while building with a prefab goes
			// back to the held item; otherwise SetLoadPrefab(null) is called.
			if (((UiSelected)PrefabMode).Draw(info.AddRemove == enumAddRemove.getprefab || info.AddRemove == enumAddRemove.placeprefab).LeftClicked())
			{
				if (_buildMode.BuildingWith.Mode == BuildingWithMode.Prefab)
				{
					_buildMode.SetBlockToPlace(_buildMode.BuildingWith.Item);
				}
				else
				{
					_buildMode.SetLoadPrefab(null);
				}
			}
			// Selected while placing a subconstructable; a click beeps and pushes the sub-object
			// editor for the current main and sub construct.
			if (((UiSelected)SubobjectMode).Draw(info.AddRemove == enumAddRemove.placesubconstructable).LeftClicked())
			{
				GUISoundManager.GetSingleton().PlayBeep();
				((GuiAbstractBase)new SubObjectUi(new SubObjectEditor(_buildMode.GetCC(), _buildMode.GetC()))).ActivateGui(GuiActivateType.PushIn);
			}
			((UiComposite<SpecialBuildView>)SpecialBuilderView).ColorChange = ((_buildMode.GetC().Main.ChunkControls.SpecialView != SpecialBuildView.None) ? ColorChange.Red : ColorChange.Default);
			((UiComposite<SpecialBuildView>)SpecialBuilderView).Draw(_buildMode.GetC().Main.ChunkControls.SpecialView);
			((UiComposite<DetectionView>)SpecialDetectionView).ColorChange = ((_buildMode.DetectionView != DetectionView.None) ? ColorChange.Red : ColorChange.Default);
			((UiComposite<DetectionView>)SpecialDetectionView).Draw(_buildMode.DetectionView);
			// Perma place/remove is offered only when simple build mode is off, and is coloured
			// red while a perma mode is active.
			if (!_buildModeOptions.SimpleBuildMode)
			{
				((UiComposite<PermaPlaceRemoveData>)PermaPlaceOrRemove).ColorChange = ((_buildMode.H2P != enumH2P.idle) ? ColorChange.Red : ColorChange.Default);
				((UiComposite<PermaPlaceRemoveData>)PermaPlaceOrRemove).Draw(new PermaPlaceRemoveData
				{
					H2P = _buildMode.H2P,
					AddRemove = _buildMode.addRemove
				});
			}
			// Shows the frozen state and toggles it on click; this entry is hidden when vehicles
			// are not freezable.
			if (((UiSelected)Freeze).Draw(_buildMode.IsFrozen()).LeftClicked())
			{
				_buildMode.ToggleFreeze();
			}
			// Next and previous move between the main construct and its subconstructs; their
			// AllowDisplay rules decide which of the two appear.
			if (((UiComposite<cBuild>)NextVehicle).Draw(_buildMode).LeftClicked())
			{
				_buildMode.NextC();
			}
			if (((UiComposite<cBuild>)PreviousVehicle).Draw(_buildMode).LeftClicked())
			{
				_buildMode.PreviousC();
			}
			// Both buttons need the ShowUndoRedo option and undo/redo enabled in build mode, and
			// each appears only when its action is possible. A right click on either hides both,
			// since they share one option.
			if (_buildModeOptions.ShowUndoRedo && _buildMode.IsUndoRedoEnabled())
			{
				var undoRedo = _buildMode.GetUndoRedo();
				if (undoRedo.CanUndo())
				{
					DrawResult undoResult = ((UiSelected)Undo).Draw(false);
					if (undoResult.LeftClicked())
					{
						undoRedo.Undo();
					}
					else if (undoResult.RightClicked())
					{
						_buildModeOptions.ShowUndoRedo = false;
					}
				}
				if (undoRedo.CanRedo())
				{
					DrawResult redoResult = ((UiSelected)Redo).Draw(false);
					if (redoResult.LeftClicked())
					{
						undoRedo.Redo();
					}
					else if (redoResult.RightClicked())
					{
						_buildModeOptions.ShowUndoRedo = false;
					}
				}
			}
			// A right click hides this prompt for good by clearing ShowErase in the build profile.
			if (_buildModeOptions.ShowErase)
			{
				DrawResult eraseResult = ((UiSelected)EraseBlockGroup).Draw(false);
				if (eraseResult.LeftClicked())
				{
					_buildMode.EraseBlockGroup();
				}
				else if (eraseResult.RightClicked())
				{
					_buildModeOptions.ShowErase = false;
				}
			}
			((UiSelected)BuildStyle).Draw(_buildModeOptions.SimpleBuildMode);
			// Shows whether thrust display is on; a left click toggles it and a right click hides
			// the prompt.
			if (_buildModeOptions.ShowForceVisualisations)
			{
				DrawResult forceResult = ((UiSelected)ForceVisualisation).Draw(_buildMode._displayThrust);
				if (forceResult.LeftClicked())
				{
					_buildMode.ForceDisplayToggle();
				}
				else if (forceResult.RightClicked())
				{
					_buildModeOptions.ShowForceVisualisations = false;
				}
			}
			// A left click opens the cut-away GUI on the main construct's chunk controls, and does
			// nothing when there is no main construct.
			if (_buildModeOptions.ShowCutAways)
			{
				DrawResult cutAwayResult = CutAway.Draw("");
				if (cutAwayResult.LeftClicked())
				{
					MainConstruct cutAwayConstruct = _buildMode.GetCC();
					if (cutAwayConstruct != null)
					{
						((GuiAbstractBase)new CutawayUi(cutAwayConstruct.ChunkControls)).ActivateGui(GuiActivateType.PushIn);
					}
				}
				else if (cutAwayResult.RightClicked())
				{
					_buildModeOptions.ShowCutAways = false;
				}
			}
			// Rename, copy and paste are offered only while a block is under the cursor. Copy and
			// paste share ShowCopyPaste, so a right click on either hides both.
			if (_buildMode.GetBlockUnderCursor() != null)
			{
				if (_buildModeOptions.ShowRename)
				{
					DrawResult renameResult = ((UiSelected)Rename).Draw(true);
					if (renameResult.LeftClicked())
					{
						_buildMode.Rename();
					}
					else if (renameResult.RightClicked())
					{
						_buildModeOptions.ShowRename = false;
					}
				}
				if (_buildModeOptions.ShowCopyPaste)
				{
					DrawResult copyPasteResult = ((UiSelected)Copy).Draw(false);
					if (copyPasteResult.LeftClicked())
					{
						_buildMode.Copy();
					}
					else if (copyPasteResult.RightClicked())
					{
						_buildModeOptions.ShowCopyPaste = false;
					}
					copyPasteResult = ((UiSelected)Paste).Draw(false);
					if (copyPasteResult.LeftClicked())
					{
						_buildMode.Paste();
					}
					else if (copyPasteResult.RightClicked())
					{
						_buildModeOptions.ShowCopyPaste = false;
					}
				}
			}
			// Shows the quick creator description of the construct being built on; this entry has
			// no click action.
			AllConstruct authorConstruct = _buildMode.GetC();
			if (authorConstruct != null)
			{
				((UiComposite<string>)Author).Draw(authorConstruct.CreatorDetails.DescribeQuick());
			}
			// Adds 40 pixels of empty space after the last entry inside the scroll view.
			GUILayout.Space(40f);
		}
	}
}
