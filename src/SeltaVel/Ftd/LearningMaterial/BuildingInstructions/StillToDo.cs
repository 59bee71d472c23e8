/*
 * Works out the single next step a player must take to carry out the current build instruction. It
 * returns that step as an action object with localised text and a voice-over. NextInstruction
 * stores the instruction and the required mirror state. GetText then reads live builder state
 * through GatherBuildInfo and checks, in a fixed priority, build mode, the construct in focus,
 * freezing, the mirror, and finally the instruction's check result. The keyboard and mouse flows
 * test item, inventory, position and rotation in different orders, and they draw rotation arrows
 * as a side effect. The arrow animation counter and the set of positions that have received
 * movement hints are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Helpers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
	public class StillToDo
	{
		public string WhatWeAreDoing { get; set; } = "";

		public StillToDo()
		{
			// The options are read once at construction. MarkerMoveMethod and BlockRemoveMethod
			// use them, while GetText takes simple-build-mode from the builder singleton instead.
			_options = ProfileManager.Instance.GetModule<MBuild_Ftd>();
		}

		public VoiceOver SectionVoiceOver { get; set; }

		/// <summary>
		/// Must be called before GetText. A null instruction means there is nothing left to build.
		/// </summary>
		public void NextInstruction(IInstruction instruction, MirrorTypeRequired mirror)
		{
			_instruction = instruction;
			_mirror = mirror;
		}

		public VoiceOver GetVoiceOver(VoiceOver fromStep)
		{
			// The section voice-over takes precedence until it has played; after that, the step's
			// own voice-over is used.
			return this.SectionVoiceOver != null && !this.SectionVoiceOver.HasPlayed() ? this.SectionVoiceOver : fromStep;
		}

		public IStillToDoAction GetText()
		{
			ItemDefinition item;
			Guid tab;
			bool isBuildMode;
			bool inInventory;
			bool isVehicleFrozen;
			Vector3i localPositionForBuildMarker;
			Vector3i hoveredOn;
			Vector3i localForward;
			Vector3i localUp;
			AllConstruct beingBuiltOn;
			bool isSimpleBuildMode;

			// When the instruction is null, the result is an empty action if the builder is
			// inactive, and otherwise a prompt to leave build mode.
			if (_instruction == null)
			{
				if (cBuild.GetSingleton().IsInactive())
				{
					return new StillToDoAction(null, "");
				}
				return new StillToDoLeaveBuildMode(
					_locFile.Format("Action_LeaveBuildMode", "You're done- leave build mode by pressing {0}",
						KeyDesc(KeyInputsFtd.buildMode)))
					{VoiceOver = StillToDoVoiceOvers.Get("Done")};
			}
			// GatherBuildInfo returns false only when there is no builder singleton, so the player
			// is told to begin build mode.
			if (!this.GatherBuildInfo(out item, out tab, out isBuildMode, out inInventory, out isVehicleFrozen,
				out localPositionForBuildMarker, out hoveredOn, out localForward, out localUp, out beingBuiltOn,
				out isSimpleBuildMode))
				return new ActionEnterBuildMode(_instruction,
					_locFile.Format("Action_BeginBuildMode", "Begin build mode by pressing <<{0}>>",
						KeyDesc(KeyInputsFtd.buildMode)))
					{VoiceOver = StillToDoVoiceOvers.Get("Begin Build")};
			if (!isBuildMode)
				return new ActionEnterBuildMode(_instruction,
					_locFile.Format("Action_EnterBuildMode", "Enter build mode by pressing <<{0}>>",
						KeyDesc(KeyInputsFtd.buildMode)))
					{VoiceOver = StillToDoVoiceOvers.Get("Enter Build")};
			// The constructs are compared by reference. If the target is a subconstructable, the
			// player is told to move focus up; any other mismatch sends focus down to the hull.
			if (beingBuiltOn != _instruction.ConstructBuildingOn)
			{
				if (_instruction.ConstructBuildingOn.GetConstructableType() == enumConstructableTypes.subconstructable)
				{
					return new ActionChangeToSubConstruct(_instruction,
						_locFile.Format("Action_PressToBuildOnSubObject",
							"Press <<{0}>> to build on the correct sub-object", KeyDesc(KeyInputsFtd.changeFocusUp)))
						{VoiceOver = StillToDoVoiceOvers.Get("Right Bracket")};
				}
				return new ActionChangeToHull(_instruction,
					_locFile.Format("Action_PressToBuildOnHull", "Press <<{0}>> to build on the hull",
						KeyDesc(KeyInputsFtd.changeFocusDown)))
					{VoiceOver = StillToDoVoiceOvers.Get("Left Bracket")};
			}
			// Fortresses skip the freeze requirement.
			if (!isVehicleFrozen &&
			    _instruction.ConstructBuildingOn.GetConstructableType() != enumConstructableTypes.fortress)
				return new ActionFreeze(_instruction,
					_locFile.Format("Action_HoldVehicleStill", "Hold the vehicle still by pressing <<{0}>>",
						KeyDesc(KeyInputsFtd.freeze)))
					{VoiceOver = StillToDoVoiceOvers.Get("Caps Lock")};
			// A central mirror counts as set only in edge mode, on the forward-up plane, at local
			// x exactly 0. Any other mirror requirement value besides Off causes no check.
			if (_mirror == MirrorTypeRequired.Central)
			{
				MirrorStuff mirror = cBuild.GetSingleton().buildMarker.mirror;
				if (mirror.MirrorMode != MirrorMode.edge || mirror.MirrorPlane != MirrorPlane.forwardup ||
				    mirror.GetMirrorLocalPosition().x != 0.0f)
					return new MirrorCentralAction(_instruction,
						_locFile.Format("Action_MirrorOn", "Cycle a central mirror <<on>> by pressing <<{0}>>",
							KeyDesc(KeyInputsFtd.quadralise)))
						{VoiceOver = StillToDoVoiceOvers.Get("Mirror On")};
			}
			else if (_mirror == MirrorTypeRequired.Off && cBuild.GetSingleton().buildMarker.mirror.MirrorMode != MirrorMode.off)
				return new MirrorRemoveAction(_instruction,
					_locFile.Format("Action_MirrorOff",
						"Cycle the mirror <<off>> by pressing <<{0}>> or <<{1}>>",
						KeyDesc(KeyInputsFtd.symmetrySwick), KeyDesc(KeyInputsFtd.quadralise)))
					{VoiceOver = StillToDoVoiceOvers.Get("Mirror Off")};
			// The check result is consulted only after every mode and focus condition above has
			// passed. A result other than the three handled here gives an empty-text action.
			if (this._instruction.CheckResult == CheckResultFlag.WrongBlock)
				return this.WrongBlock(hoveredOn, isSimpleBuildMode);
			if (this._instruction.CheckResult == CheckResultFlag.NoBlock)
			{
				if (isSimpleBuildMode)
					return this.NoBlockKeyMouseBased(item, localPositionForBuildMarker, localForward, localUp, inInventory, tab);
				return this.NoBlockKeyBoardBased(item, localPositionForBuildMarker, localForward, localUp, inInventory, tab);
			}
			if (this._instruction.CheckResult == CheckResultFlag.WrongRotation)
				return this.WrongRotation(hoveredOn, isSimpleBuildMode);
			return new StillToDoAction(this._instruction, "");
		}

		/// <summary>
		/// The keyboard flow checks, in order: correct item, inventory closed, marker position,
		/// forward axis, and then up axis. Only when all pass is the player told to place the
		/// block.
		/// </summary>
		private StillToDoAction NoBlockKeyBoardBased(ItemDefinition selectedItem, Vector3i selectedPosition, Vector3i selectedForward, Vector3i selectedUp, bool inInventory, Guid inventoryTab)
		{
			if (_instruction.Item == selectedItem)
			{
				if (inInventory)
					return new ActionCloseInventory(_instruction,
						_locFile.Format("Action_CloseInventory", "close the inventory by pressing <<{0}>>",
							KeyDesc(KeyInputsFtd.tggleInventory)))
						{VoiceOver = StillToDoVoiceOvers.Get("Close Inventory")};
				if (_instruction.LocalPosition == selectedPosition)
				{
					if (_instruction.ForwardOkay(selectedPosition, selectedForward, selectedUp))
					{
						if (_instruction.UpOkay(selectedPosition, selectedForward, selectedUp))
						{
							return new ActionPlaceBlock(_instruction,
								_locFile.Get("Action_LeftClickToPlace", "Left click to place the block!"))
								{VoiceOver = StillToDoVoiceOvers.Get("left click place")};
						}

						DrawArrows(_instruction, selectedPosition, selectedForward, selectedUp, true);
						return new ActionRotateBuildMarker(_instruction,
							_locFile.Format("Action_UpwardsAxisIsFacing",
								"rotate the block until the upwards axis is facing {0}{1}",
								OrientationCalcs.DetermineBlockOrientation(_instruction.LocalUp),
								BlockRotateMethod(_instruction.LocalForward, _instruction.LocalUp)))
							{VoiceOver = StillToDoVoiceOvers.Get("rotate marker")};
					}

					DrawArrows(_instruction, selectedPosition, selectedForward, selectedUp, false);
					return new ActionRotateBuildMarker(_instruction,
						_locFile.Format("Action_ForwardAxisIsFacing",
							"rotate the block until the forward axis is facing {0}{1}",
							OrientationCalcs.DetermineBlockOrientation(_instruction.LocalForward),
							BlockRotateMethod(_instruction.LocalForward, _instruction.LocalUp)))
						{VoiceOver = StillToDoVoiceOvers.Get("rotate marker")};
				}

				// The offset is target minus marker. For example, target (2,0,0) with the marker
				// at (0,0,0) gives (2,0,0) for DescribeVector.
				var d = _instruction.LocalPosition - selectedPosition;
				return new ActionMoveBuildMarker(_instruction,
					_locFile.Format("Action_BuildMarker", "move the build marker {0}{1}", d.DescribeVector(),
						MarkerMoveMethod(_instruction.LocalPosition)))
					{VoiceOver = StillToDoVoiceOvers.Get("move marker")};
			}

			return ChangeSelectedItem(inInventory, inventoryTab);
		}

		/// <summary>
		/// In the mouse flow rotation is checked before position. When the rotation is right but
		/// the position differs, the result is an ActionPlaceBlock carrying the move-marker text.
		/// </summary>
		private StillToDoAction NoBlockKeyMouseBased(ItemDefinition selectedItem, Vector3i selectedPosition, Vector3i selectedForward, Vector3i selectedUp, bool inInventory, Guid inventoryTab)
		{
			if (_instruction.Item == selectedItem)
			{
				if (inInventory)
					return new ActionCloseInventory(_instruction,
						_locFile.Format("Action_CloseInventory", "close the inventory by pressing <<{0}>>",
							KeyDesc(KeyInputsFtd.tggleInventory)))
						{VoiceOver = StillToDoVoiceOvers.Get("Close Inventory")};
				if (_instruction.ForwardOkay(selectedPosition, selectedForward, selectedUp))
				{
					if (_instruction.UpOkay(selectedPosition, selectedForward, selectedUp))
					{
						if (_instruction.LocalPosition == selectedPosition)
						{
							return new ActionPlaceBlock(_instruction,
								_locFile.Get("Action_LeftClickToPlace", "Left click to place the block!"))
								{VoiceOver = StillToDoVoiceOvers.Get("left click place")};
						}

						var d = _instruction.LocalPosition - selectedPosition;
						return new ActionPlaceBlock(_instruction,
							_locFile.Format("Action_BuildMarker", "move the build marker {0}{1}", d.DescribeVector(),
								MarkerMoveMethod(_instruction.LocalPosition)))
							{VoiceOver = StillToDoVoiceOvers.Get("move marker")};
					}

					DrawArrows(_instruction, selectedPosition, selectedForward, selectedUp, true);
					return new ActionRotateBuildMarker(_instruction,
						_locFile.Format("Action_UpwardsAxisIsFacing2",
							"rotate the block until the upwards axis is facing {0}{1}",
							OrientationCalcs.DetermineBlockOrientation(_instruction.LocalUp),
							BlockRotateMethod(_instruction.LocalForward, _instruction.LocalUp)))
						{VoiceOver = StillToDoVoiceOvers.Get("rotate marker")};
				}

				DrawArrows(_instruction, selectedPosition, selectedForward, selectedUp, false);
				return new ActionRotateBuildMarker(_instruction,
					_locFile.Format("Action_ForwardAxisIsFacing",
						"rotate the block until the forward axis is facing {0}{1}",
						OrientationCalcs.DetermineBlockOrientation(_instruction.LocalForward),
						BlockRotateMethod(_instruction.LocalForward, _instruction.LocalUp)))
						{VoiceOver = StillToDoVoiceOvers.Get("rotate marker")};
			}

			return this.ChangeSelectedItem(inInventory, inventoryTab);
		}

		/// <summary>
		/// There are three cases. With the inventory open on the item's tab, the player is asked to
		/// select the block. With the inventory open on another tab, the tab path comes from
		/// HandleInventoryMessages. With the inventory closed, the player is asked to open it
		/// first.
		/// </summary>
		private StillToDoAction ChangeSelectedItem(bool inInventory, Guid inventoryTab)
		{
			if (inInventory)
			{
				if (inventoryTab == this._instruction.Item.InventoryTabOrVariantId.Reference.Guid)
				{
					TutorialSettings.Flag.ThisGuid(this._instruction.Item.ComponentId.Guid);
					return new SelectBlockItem(this._instruction,
						_locFile.Format("Action_SelectBlock", "Select the <color=cyan>{0}</color> block",
							this._instruction.Item.DisplayName))
						{VoiceOver = StillToDoVoiceOvers.Get("select red block")};
				}

				return new SelectBlockItem(this._instruction,
					_locFile.Format("Action_SelectTabAndBlock", "Select the {0} and select <color=cyan>{1}</color>",
						HandleInventoryMessages(this._instruction.Item, inventoryTab),
						this._instruction.Item.GetInventoryName()))
					{VoiceOver = StillToDoVoiceOvers.Get("select red tab")};
			}

			return new SelectBlockItem(this._instruction,
				string.Format(
					_locFile.Get("Action_OpenInventoryAndSelect",
						"Open the inventory by pressing <<{0}>>, select the {1} and select <color=cyan>{2}</color>"),
					KeyDesc(KeyInputsFtd.tggleInventory),
					this.HandleInventoryMessages(this._instruction.Item, inventoryTab),
					this._instruction.Item.GetInventoryName()))
				{VoiceOver = StillToDoVoiceOvers.Get("Open Inventory")};
		}

		private void DrawArrows(IInstruction instruction, Vector3i selectedPosition, Vector3i selectedForward, Vector3i selectedUp, bool doingUp)
		{
			// The shared counter grows by 20 per second of frame time, but only on frames where
			// arrows are drawn. It is passed to RotationArrows as the final argument.
			index += Time.deltaTime * 20f;
			IVectorLineWrapper line = VectorLines.i.Current;

			// The selected marker values are local to the construct and are converted to world
			// space here, while the desired values come from the instruction already in world
			// space.
			Vector3 selectedPositionGlobal = instruction.ConstructBuildingOn.SafeLocalToGlobal(selectedPosition);
			Vector3 selectedForwardGlobal = instruction.ConstructBuildingOn.SafeLocalDirectionToGlobalDirection(selectedForward);
			Vector3 selectedUpGlobal = instruction.ConstructBuildingOn.SafeLocalDirectionToGlobalDirection(selectedUp);

			Vector3 desiredPositionGlobal = _instruction.GlobalPosition;
			Vector3 desiredForwardGlobal = _instruction.GlobalForward;
			Vector3 desiredUpGlobal = _instruction.GlobalUp;

			if (doingUp)
			{
				// Each arrow is drawn twice, a 10-wide black line under a 6-wide coloured one: red
				// for the up axis and cyan for the forward axis.
				line.RotationArrows(selectedPositionGlobal, selectedUpGlobal, desiredUpGlobal,Color.black, 10, index);
				line.RotationArrows(selectedPositionGlobal, selectedUpGlobal, desiredUpGlobal, Color.red, 6, index);
			}
			else
			{
				line.RotationArrows(selectedPositionGlobal, selectedForwardGlobal, desiredForwardGlobal, Color.black, 10, index);
				line.RotationArrows(selectedPositionGlobal, selectedForwardGlobal, desiredForwardGlobal, Color.cyan, 6, index);
			}
		}

		private string HandleInventoryMessages(ItemDefinition item, Guid inventoryTab)
		{
			return InventoryHelper.GetHierarchy(item).Process(inventoryTab);
		}

		private IStillToDoAction WrongBlock(Vector3i selectedPositionForRemoving, bool simpleBuildMode)
		{
			// When the hovered block is the target, or when simple build mode is on, the player is
			// only told to remove it. Otherwise the text also explains how to move the marker by
			// the offset from the hovered position.
			if (_instruction.LocalPosition == selectedPositionForRemoving || simpleBuildMode)
			{
				ActionRemoveBlock action = new ActionRemoveBlock(_instruction,
					_locFile.Format("Action_WrongBlockIsPlaced",
						"The wrong block is placed in the location (<color=red>highlighted in red</color>)- remove it{0}",
						BlockRemoveMethod(out VoiceOver voiceOver)))
				{
					VoiceOver = voiceOver
				};
				
				return action;
			}
			else
			{
				var d = this._instruction.LocalPosition - selectedPositionForRemoving;
				return new ActionRemoveBlock(this._instruction,
						_locFile.Format("Action_WrongBlockIsPlacedMoveMarker",
							"The wrong block is placed in the location (<color=red>highlighted in red</color>)- remove it. Move the build marker {0}{1}"
							, d.DescribeVector(), MarkerMoveMethod(selectedPositionForRemoving)))
					{VoiceOver = StillToDoVoiceOvers.Get("wrong block")};
			}
		}

		/// <summary>
		/// Follows the same branching as WrongBlock, with rotation-specific text keys.
		/// </summary>
		private IStillToDoAction WrongRotation(Vector3i selectedPositionForRemoving, bool simpleBuildMode)
		{
			if (_instruction.LocalPosition == selectedPositionForRemoving || simpleBuildMode)
			{
				ActionRemoveBlock action = new ActionRemoveBlock(_instruction,
					_locFile.Format("Action_WrongRotation",
						"The block (<color=red>highlighted in red</color>) has been placed at the wrong rotation- remove it{0}",
						BlockRemoveMethod(out VoiceOver voiceOver)))
				{
					VoiceOver = voiceOver
				};
				
				return action;
			}
			else
			{
				var d = _instruction.LocalPosition - selectedPositionForRemoving;
				return new ActionRemoveBlock(this._instruction,
						_locFile.Format("Action_WrongRotationMoveMarker", "The block (<color=red>highlighted in red</color>) has been placed at the wrong rotation- remove it. Move the build marker {0}{1}"
							, d.DescribeVector(), MarkerMoveMethod(selectedPositionForRemoving)))
					{VoiceOver = StillToDoVoiceOvers.Get("wrong block")};
			}
		}

		private string BlockRotateMethod(Vector3i localForwardDesired, Vector3i localUpDesired)
		{
			// Upright targets get the look-and-snap hint. Every other up direction gets the
			// hold-and-press rotation key list.
			if (localUpDesired == Vector3.up)
				return string.Format(
					_locFile.Get("String_PressingToSnap",
						" by looking in the direction the block should face and pressing <<{0}>> to snap the build cursor to that rotation."),
					KeyDesc(KeyInputsFtd.rotation));
			return string.Format(
				_locFile.Get("String_ActuallyRotate",
					" by holding <<{0}>> and pressing <<{1}>>, <<{2}>>, <<{3}>>, <<{4}>>, <<{5}>>, or <<{6}>> to actually rotate the block (whilst holding <<{7}>>)"),
				KeyDesc(KeyInputsFtd.fastButton0),
				KeyDesc(KeyInputsFtd.forward), KeyDesc(KeyInputsFtd.backward),
				KeyDesc(KeyInputsFtd.left), KeyDesc(KeyInputsFtd.right), KeyDesc(KeyInputsFtd.up),
				KeyDesc(KeyInputsFtd.down), KeyDesc(KeyInputsFtd.fastButton0));
		}

		private string MarkerMoveMethod(Vector3i lp)
		{
			// Every requested position is recorded in a static set. Once more than 10 distinct
			// positions have been recorded, the how-to-move hint is dropped: the 11th new position
			// returns "". Nothing in this class clears the set.
			_positionsInStructedFor.Add(lp);

			if (_positionsInStructedFor.Count > 10)
				return "";
			
			// Both texts list the same six keys. Only the surrounding wording changes between
			// camera-and-mouse mode and marker mode.
			if (_options.SimpleBuildMode)
			{
				return string.Format(
					_locFile.Get("String_UseMouseToChoose",
						"<i>by using <<{0}>>, <<{1}>>, <<{2}>>, <<{3}>>, <<{4}>>, <<{5}>> to move the camera and using the mouse to choose where to build</i>"),
					this.KeyDesc(KeyInputsFtd.forward), this.KeyDesc(KeyInputsFtd.backward),
					this.KeyDesc(KeyInputsFtd.left), this.KeyDesc(KeyInputsFtd.right),
					this.KeyDesc(KeyInputsFtd.simpleModeZoomIn), this.KeyDesc(KeyInputsFtd.simpleModeZoomOut));
			}

			return string.Format(
				_locFile.Get("String_MoveBuildMarkers",
					"<i>by pressing <<{0}>>, <<{1}>>, <<{2}>>, <<{3}>>, <<{4}>>, <<{5}>> to move the build marker</i>"),
				this.KeyDesc(KeyInputsFtd.forward), this.KeyDesc(KeyInputsFtd.backward),
				this.KeyDesc(KeyInputsFtd.left), this.KeyDesc(KeyInputsFtd.right),
				this.KeyDesc(KeyInputsFtd.simpleModeZoomIn), this.KeyDesc(KeyInputsFtd.simpleModeZoomOut));
		}

		/// <summary>
		/// The voice-over returned through `over` matches the mouse button named in the text. The
		/// Left setting describes either button, while every other case names the right button.
		/// </summary>
		private string BlockRemoveMethod(out VoiceOver over)
		{
			if (this._options.SimpleBuildMode)
			{
				over = StillToDoVoiceOvers.Get("right click remove");
				return _locFile.Get("String_PressingRightMouseButtonSpecific",
					" by pressing right mouse button on the block you want to remove");
			}

			if (this._options.BuildMouseButtons == enumBuildMouseButtons.Left)
			{
				over = StillToDoVoiceOvers.Get("left click remove");
				return _locFile.Get("String_LeftOrRightMouseButton",
					" by pressing left or right mouse button");
			}

			over = StillToDoVoiceOvers.Get("right click remove");
				
			return _locFile.Get("String_PressingRightMouseButton",
				" by pressing right mouse button");
		}

		protected string KeyDesc(KeyInputsFtd key) => 
			((KeyMap<KeyInputsFtd>)ProfileManager.Instance.GetModule<FtdKeyMap>()).DescribeKeyInputSimple(key);

		/// <summary>
		/// When the builder singleton exists, every output is filled from it and from the inventory
		/// GUI. Forward and up come from rotating the unit vectors by the marker rotation, and any
		/// nonzero buildMode counts as build mode. Without the singleton, all outputs are zero,
		/// null or false and the method returns false.
		/// </summary>
		public bool GatherBuildInfo(out ItemDefinition selecteditem, out Guid selectedTab, out bool isBuildMode,
			out bool inInventory, out bool isVehicleFrozen, out Vector3i selectedPositionForBuilding,
			out Vector3i selectedPositionForRemoving, out Vector3i selectedForward,
			out Vector3i selectedUp, out AllConstruct beingBuiltOn, out bool isSimpleBuildMode)
		{
			cBuild singleton = cBuild.GetSingleton();
			if (singleton != null)
			{
				selecteditem = singleton.BuildingWith.Item;
				selectedTab = InventoryGUI.Instance.TabInfo.TabGuid;
				inInventory = InventoryGUI.Instance.MenuActive;
				selectedPositionForBuilding = singleton.GetBuildMarkerLocalPosition();
				selectedPositionForRemoving = singleton.GetHoveredBlockPosition();
				selectedForward = singleton.GetBuildMarkerLocalRotation() * Vector3i.forward;
				selectedUp = singleton.GetBuildMarkerLocalRotation() * Vector3i.up;
				isVehicleFrozen = singleton.IsFrozen();
				isBuildMode = singleton.buildMode != 0;
				beingBuiltOn = singleton.GetC();
				isSimpleBuildMode = singleton.GetOptions().SimpleBuildMode;
				return true;
			}

			selecteditem = null;
			selectedTab = Guid.Empty;
			inInventory = false;
			selectedPositionForBuilding = Vector3i.zero;
			selectedPositionForRemoving = Vector3i.zero;
			selectedForward = Vector3i.zero;
			selectedUp = Vector3i.zero;
			isVehicleFrozen = false;
			isBuildMode = false;
			beingBuiltOn = null;
			isSimpleBuildMode = false;
			return false;
		}
		private static float index;

		/// <summary>
		/// The English strings passed alongside the keys in this class are the default texts for
		/// entries in this localisation file.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Tutorial_StillToDo");
		private IInstruction _instruction;

		private readonly MBuild_Ftd _options;
		/// <summary>
		/// Static, so the limit on movement hints applies across all StillToDo instances.
		/// </summary>
		private static HashSet<Vector3i> _positionsInStructedFor = new HashSet<Vector3i>();

		private MirrorTypeRequired _mirror;
	}
}
