/*
 * Shows a build guide as a console window that steps through the guide's stages via one handler
 * object. Activation creates the handler from the focused definition's stages and voice-over
 * location before the base activation runs, and subscribes a fixed-update callback that advances
 * the handler and feeds keyboard input to the guide construct's first controller; deactivation
 * destroys the handler and unsubscribes. The window's displays and buttons all read from and act
 * on that handler. Each late update, the block under a free cursor is selected, tooltipped and may
 * receive its secondary action. The finish and maybe-later buttons record how the guide ended
 * before closing.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.Guides
{
    public class GuideUi : ConsoleUi<BuildGuideDefinition>
    {
		/// <summary>
		/// Cached type that IsAGuideOpen passes to the displayer to ask whether any GuideUi is
		/// showing or stacked.
		/// </summary>
		private static Type GuideType;

		public static ILocFile _locFile;

		static GuideUi()
		{
			GuideUi.GuideType = typeof(GuideUi);
			// Loaded once for all instances; every Get or Format call below passes a key together
			// with its own default English text.
			GuideUi._locFile = Loc.GetFile("KnowledgeBase_GuideUI");
		}

		public GuideUi(BuildGuideDefinition focus) : base(focus)
		{
		}

		/// <summary>
		/// Set only between OnActivateGui and OnDeactivateGui and null otherwise, which is why
		/// LateUpdateWhenActive checks it before use.
		/// </summary>
		private IGuideHandler _handler;

		/// <summary>
		/// Starts as NotInUse; the Finish button sets Done and the maybe-later button sets Tired
		/// just before closing the window.
		/// </summary>
		public KnowledgeGuideState CurrentKnowledgeGuideState { get; set; } = KnowledgeGuideState.NotInUse;
		public static bool IsAGuideOpen
		{
			get
			{
				return GuiDisplayer.GetSingleton().IsTypeShowingOrInStack(GuideUi.GuideType);
			}
		}

		public override void OnGui()
		{
			base.OnGui();
		}

		public override void OnActivateGui()
		{
			// The stage list is copied into a new array, so the handler works on its own array
			// rather than the definition's list.
			_handler = new GuideHandler(_focus.GuideStages.ToArray(), _focus.VoiceOverLocation);
			GameEvents.FixedUpdateEvent.RegWithEvent(FixedUpdateNow);
			base.OnActivateGui();
		}

		public override void OnDeactivateGui()
		{
			base.OnDeactivateGui();
			this._handler.DestroyNow();
			this._handler = null;
			// FixedUpdateNow dereferences _handler with no null check, so the callback must not
			// stay registered once _handler has been cleared.
			GameEvents.FixedUpdateEvent.UnregWithEvent(FixedUpdateNow);
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// Title is the display name inserted into a localised format; the window is placed at
			// 10,10 with a 400 by 700 size.
			ConsoleWindow console = base.NewWindow(0, GuideUi._locFile.Format("WindowTitle", "{0} build guide", base._focus.DisplayName.ToString()), new ScaledRectangle(10f, 10f, 400f, 700f));
			console.DisplayTextPrompt = false;
			console.DisplayStoreForLaterButton = false;
			console.DisplayCloseButton = true;

			ScreenSegmentStandard stageSegment = console.Screen.CreateStandardSegment();
			stageSegment.SpaceAbove = 20f;
			// Bound to the handler, this shows the name of whichever stage it currently points at,
			// in bold italics and centred.
			var stageDisplay = stageSegment.AddInterpretter(new SubjectiveDisplay<IGuideHandler>(_handler, M.m<IGuideHandler>((IGuideHandler I) => string.Format("<i><b>{0}</b></i>", I.GetCurrentName())), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Display_Stage_Tip", "The current stage you are viewing"), 200f))));
			stageDisplay.Justify = new TextAnchor?(TextAnchor.MiddleCenter);
			stageDisplay.WrapText = new bool?(true);

			ScreenSegmentStandard descriptionSegment = console.Screen.CreateStandardSegment();
			descriptionSegment.SpaceAbove = 20f;
			var descriptionDisplay = descriptionSegment.AddInterpretter(new SubjectiveDisplay<IGuideHandler>(_handler, M.m<IGuideHandler>((IGuideHandler I) => I.GetCurrentDescription()), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Display_Description_Tip", "The description of the current stage"), 200f))));
			descriptionDisplay.Justify = new TextAnchor?(TextAnchor.MiddleLeft);
			descriptionDisplay.WrapText = new bool?(true);

			ScreenSegmentStandard notesSegment = console.Screen.CreateStandardSegment();
			notesSegment.SpaceAbove = 20f;
			var notesDisplay = notesSegment.AddInterpretter(new SubjectiveDisplay<IGuideHandler>(_handler, M.m<IGuideHandler>((IGuideHandler I) => I.GetCurrentNote()), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Display_Notes_Tip", "The extra notes about this stage"), 200f))));
			notesDisplay.Justify = new TextAnchor?(TextAnchor.MiddleLeft);
			notesDisplay.WrapText = new bool?(true);
			console.Screen.CreateSpace();

			FtdKeyMap keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
			// Key names come from the player's key map, so the hint matches their bindings for the
			// two camera-rotation inputs.
			string rotateText = GuideUi._locFile.Format("String_ToRotate", "<i><color=cyan>Hold <b>{0}</b> or <b>{1}</b> to rotate the camera around the blocks.</color></i>", keyMap.GetKeyDef(KeyInputsFtd.BuildGuideCameraLeft), keyMap.GetKeyDef(KeyInputsFtd.BuildGuideCameraRight));
			ScreenSegmentStandard cameraSegment = console.Screen.CreateStandardSegment();
			cameraSegment.SpaceAbove = 20f;
			var cameraDisplay = cameraSegment.AddInterpretter(new StringDisplay(M.m(rotateText), M.m(new ToolTip(GuideUi._locFile.Get("Display_CameraControl_Tip", "How to control the camera."), 200f))));
			cameraDisplay.Justify = new TextAnchor?(TextAnchor.MiddleRight);
			cameraDisplay.WrapText = new bool?(true);

			ScreenSegmentStandardHorizontal ScreenSegmentStandardHorizontal = console.Screen.CreateStandardHorizontalSegment();
			ScreenSegmentStandardHorizontal.SpaceBelow = 30f;
			
			// Clicking does nothing on the first stage, and the button fades out whenever no
			// previous stage exists.
			var previousButton = ScreenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<IGuideHandler>(_handler, M.m<IGuideHandler>(GuideUi._locFile.Get("Button_Previous", "Previous")), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Button_Previous_Tip", "View the previous stage"), 200f)), null, delegate(IGuideHandler I)
			{
				if (I.IsPreviousStage())
				{
					I.PreviousStage();
				}
			}, new string[0]));
			previousButton.FadeOut = M.m<IGuideHandler>((IGuideHandler I) => !I.IsPreviousStage());

			
			// Mirrors Previous: it only advances when a next stage exists and fades out otherwise.
			var nextButton = ScreenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<IGuideHandler>(_handler, M.m<IGuideHandler>(GuideUi._locFile.Get("Button_Next", "Next")), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Button_Next_Tip", "View the next stage"), 200f)), null, delegate(IGuideHandler I)
			{
				if (I.IsNextStage())
				{
					I.NextStage();
				}
			}, new string[0]));
			nextButton.FadeOut = M.m<IGuideHandler>((IGuideHandler I) => !I.IsNextStage());
			// Acts only on the last stage, when IsNextStage is false; it records Done and then
			// closes the window, and it fades out while stages remain.
			var finishButton = ScreenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<IGuideHandler>(_handler, M.m<IGuideHandler>(GuideUi._locFile.Get("Button_Finish", "Finish")), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Button_Finish_Tip", "End the guide (available once you reach the final step)"), 200f)), null, delegate(IGuideHandler I)
			{
				if (!I.IsNextStage())
				{
					this.CurrentKnowledgeGuideState = KnowledgeGuideState.Done;
					base.DeactivateGui(GuiDeactivateType.Standard);
				}
			}, new string[0]));
			finishButton.FadeOut = M.m<IGuideHandler>((IGuideHandler I) => I.IsNextStage());
			// Acts only while a next stage exists, recording Tired instead of Done before closing.
			var laterButton = ScreenSegmentStandardHorizontal.AddInterpretter(new SubjectiveButton<IGuideHandler>(_handler, M.m<IGuideHandler>(GuideUi._locFile.Get("Button_MaybeLater", "<i>...maybe later</i>")), M.m<IGuideHandler>(new ToolTip(GuideUi._locFile.Get("Button_MaybeLater_Tip", "End the build guide now, and don't move on to the next tutorial"), 200f)), null, delegate(IGuideHandler I)
			{
				if (I.IsNextStage())
				{
					this.CurrentKnowledgeGuideState = KnowledgeGuideState.Tired;
					base.DeactivateGui(GuiDeactivateType.Standard);
				}
			}, new string[0]));
			// Shown only when the state is Primed and stages remain, so on the last stage Finish
			// is the only way to end the guide from these buttons.
			laterButton.SetConditionalDisplayFunction(() => this.CurrentKnowledgeGuideState == KnowledgeGuideState.Primed && this._handler.IsNextStage());

			return console;
		}


		public override void LateUpdateWhenActive()
		{
			// Nothing happens without a handler or while the mouse is over a gui, so clicks on the
			// window don't also reach the blocks behind it.
			if (_handler != null && GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.YesMouseIsOverAGui)
			{
				// Hover picking also requires a visible, unlocked cursor, as opposed to a captured
				// camera-look mode.
				if (Cursor.visible && Cursor.lockState == CursorLockMode.None)
				{
					Block block = _handler.CheckMouseOverComponent();
					if (block != null)
					{
						ItemDefinition item = block.item;
						// A component block that belongs to a node first selects the whole node,
						// with its governing block, block list and component count, before the
						// block itself is selected.
						if (block is BlockComponentBase blockComponentBase && blockComponentBase.node != null)
							block.MainConstruct.PartStatusRestricted.NodeSelected(blockComponentBase.node, blockComponentBase.node.ComponentList.GoverningBlock, blockComponentBase.node.ComponentList.Blocks, blockComponentBase.node.ComponentList.CurrentComponentCount);
						block.MainConstruct.PartStatusRestricted.PartSelected(block, true);

						// The block's own tooltip wins; only when it returns null does the item's
						// tooltip show, keyed by the component id name.
						IToolTip toolTip = block.GetToolTip(new InteractionSettings());
						if (toolTip != null)
						{
							TipDisplayer.Instance.ForceTip(toolTip, "blockTipz");
						}
						else if (item != null)
						{
							ItemDefinition itemDefinition = item;
							TipDisplayer.Instance.ForceTip(itemDefinition.GetToolTip(), itemDefinition.ComponentId.Name);
						}
						bool selectKeyDown = ProfileManager.Instance.GetModule<FtdKeyMap>().IsKey(KeyInputsFtd.MenuSelectOption, KeyInputEventType.Down, ModifierAllows.Free);
						// The left mouse button and the select-option key each trigger the
						// secondary action only on the frame they go
						// down.
						if (Input.GetMouseButtonDown(0) || selectKeyDown)
						{
							block.Secondary(null);
						}
					}
				}
			}
		}

		private void FixedUpdateNow(ITimeStep t)
		{
			this._handler.FixedRun();
			// Looks up the controller at index 0 of the guide construct's controller store; when
			// none is stored the null check skips input handling.
			ConstructableController block = this._handler.GuideConstruct.iBlockTypeStorage.ControllerStore.GetBlock(0);
			if (block != null)
			{
				List<KeyInputsForVehicles> intensions = PlayerControls.HarvestIntensionsFromKeyboard();
				// Keyboard intentions are offered to that controller, and only when it reports
				// using them is the construct told the player is controlling it.
				bool usedInput = block.InterpretTheseInputs(new KeySet(intensions));
				if (usedInput)
				{
					block.MainConstruct.ControlsRestricted.PlayerControllingNow();
				}
			}
		}
	}
}
