/*
 * Builds the master tab of a control block's console window. It has a settings segment for
 * enabling, naming and prioritising the block, a two-part table that pairs labels with summaries
 * of its trigger, effect and status, and a table of action buttons. Build wires each widget to the
 * focused block through lambdas that take the block, rather than through values read at build
 * time. The shared localisation file is loaded by the static constructor before any instance
 * builds.
 */
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SubjectiveDisplay = SeltaVel.Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<global::ControlBlock>;

namespace SeltaVel.Blocks.ACB
{
	public class MasterTab : SuperScreen<ControlBlock>
	{
		/// <summary>
		/// Runs once per type, so every MasterTab shares one loaded file. Each lookup pairs a key
		/// with English text.
		/// </summary>
		static MasterTab()
		{
			_locFile = Loc.GetFile("ACB_UI_MasterTab");
		}

		public MasterTab(ConsoleWindow window, ControlBlock focus, bool partOBlueprintViewer) : base(window, focus)
		{
			_partOBlueprintViewer = partOBlueprintViewer;
		}

		/// <summary>
		/// The title and tooltip are looked up again each time this property is read.
		/// </summary>
		public override Content Name => new Content(_locFile.Get("Section_MasterPanel", "Master panel"), new ToolTip(_locFile.Get("Section_MasterPanel_Tip", "Name and set the priority of the ACB. Test it. Copy paste the settings and view a summary of the status."), 200f));

		public override void Build()
		{
			ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(InsertPosition.Append);
			// The toggle is bound to the block's Data object and picks its setting by the name the
			// lambda returns, not by a property access.
			screenSegmentStandard.AddInterpretter(Toggle(_focus.Data, I => "IsEnabled"));
			// The name field reads and writes IdSet.Name.Us on the block itself, not on its Data
			// object.
			screenSegmentStandard.AddInterpretter(new TextInput<ControlBlock>(_focus, M.m<ControlBlock>(I => I.IdSet.Name.Us), M.m<ControlBlock>(I => _locFile.Get("Input_AcbName", "ACB Name")), M.m<ControlBlock>(new ToolTip(_locFile.Get("Input_AcbName_Tip", "Give your ACB a custom name"), 200f)), delegate (ControlBlock I, string s)
			{
				I.IdSet.Name.Us = s;
			}, null, s => s, (I, s) => null));
			// Uses the same name-based binding as the toggle, for the integer priority setting.
			screenSegmentStandard.AddInterpretter(SliderInt(_focus.Data, I => "Priority"));
			ScreenSegmentTable tableSegment = CreateTableSegment(2, 3);
			tableSegment.SqueezeTable = false;
			// Entries are added in label, value order, so this fill order places TRIGGER, EFFECT
			// and STATUS each beside its own summary.
			tableSegment.eTableOrder = ScreenSegmentTable.TableOrder.LeftToRightTopToBottom;
			StringDisplay triggerLabel = tableSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Trigger", "TRIGGER:")));
			tableSegment.AddInterpretter(SubjectiveDisplay.Quick(_focus, M.m<ControlBlock>(I => I.ConditionDescription), _locFile.Get("Display_Trigger_Tip", "Summary of the trigger condition")));
			StringDisplay effectLabel = tableSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Effect", "EFFECT:")));
			tableSegment.AddInterpretter(SubjectiveDisplay.Quick(_focus, M.m<ControlBlock>(I => I.ActionDescription), _locFile.Get("Display_Effect_Tip", "Summary of the effect")));
			StringDisplay statusLabel = tableSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Status", "STATUS:")));
			tableSegment.AddInterpretter(new SubjectiveDisplay(_focus, M.m<ControlBlock>(I => I.GetStatus()), M.m<ControlBlock>(new ToolTip(_locFile.Get("Display_Status_Tip", "The current status of the Automatic Control Block"), 200f))));
			// Alignment is set after adding, through the references kept from AddInterpretter, so
			// only the three labels are left-aligned.
			triggerLabel.Justify = TextAnchor.MiddleLeft;
			effectLabel.Justify = TextAnchor.MiddleLeft;
			statusLabel.Justify = TextAnchor.MiddleLeft;
			// Six buttons go into this table, in the order they are added: test, copy, paste,
			// design viewer, next and previous.
			ScreenSegmentTable buttonTable = CreateTableSegment(3, 3);
			buttonTable.SqueezeTable = false;
			buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_Test", "Test"), new ToolTip(_locFile.Get("Button_Test_Tip", "Test the Automatic Control Block's effect by triggering it manually now."), 200f), delegate (ControlBlock I)
			{
				I.Execute();
			}));
			buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_Copy", "Copy"), new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy all the data associated with this Automatic Control Block"), 200f), delegate (ControlBlock I)
			{
				RootCopyPaster.Copy<ControlBlock>(I);
			}));
			SubjectiveButton<ControlBlock> pasteButton = buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_Paste", "Paste"), new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste all the data associated with this Automatic Control Block"), 200f), delegate (ControlBlock I)
			{
				RootCopyPaster.Paste<ControlBlock>(I);
				// After pasting, the screen is rebuilt so that every widget is created again
				// against the block's new settings.
				TriggerScreenRebuild();
			}));
			// Both colours turn grey whenever RootCopyPaster.ReadyToPaste reports false for this
			// block. Only the look changes; the click handler stays attached.
			pasteButton.TextColor = M.m<ControlBlock>(I => RootCopyPaster.ReadyToPaste(I) ? Color.white : Color.grey);
			pasteButton.Color = M.m<ControlBlock>(I => RootCopyPaster.ReadyToPaste(I) ? Color.white : Color.grey);
			buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_OpenDesignViewer", "Open design viewer"), new ToolTip(_locFile.Get("Button_OpenDesignViewer_Tip", "Open up a special viewer that shows all the controlled blocks"), 200f), delegate (ControlBlock I)
			{
				new AcbBlueprintViewUi(I).ActivateGui(GuiActivateType.Stack);
			}));
			SubjectiveButton<ControlBlock> nextAcbButton = buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_ViewNextACB", "View next ACB"), new ToolTip(_locFile.Get("Button_ViewNextACB_Tip", "Open this UI on the next ACB"), 200f), delegate (ControlBlock I)
			{
				AcbUiHelper.NextAcb(I, _partOBlueprintViewer);
			}));
			SubjectiveButton<ControlBlock> previousAcbButton = buttonTable.AddInterpretter(SubjectiveButton<ControlBlock>.Quick(_focus, _locFile.Get("Button_ViewPreviousAcb", "View previous ACB"), new ToolTip(_locFile.Get("Button_ViewPreviousAcb_Tip", "Open this UI on the previous ACB"), 200f), delegate (ControlBlock I)
			{
				AcbUiHelper.PreviousAcb(I, _partOBlueprintViewer);
			}));
			// The navigation buttons turn grey when the construct's ACB store holds one entry or
			// fewer. For example, a construct whose only ACB is this one gives Count 1, so both
			// buttons draw grey. The same condition is repeated for both colours of both buttons.
			nextAcbButton.Color = M.m<ControlBlock>(I => (I.MainConstruct.iBlockTypeStorage.AcbStore.Count > 1) ? Color.white : Color.grey);
			nextAcbButton.TextColor = M.m<ControlBlock>(I => (I.MainConstruct.iBlockTypeStorage.AcbStore.Count > 1) ? Color.white : Color.grey);
			previousAcbButton.Color = M.m<ControlBlock>(I => (I.MainConstruct.iBlockTypeStorage.AcbStore.Count > 1) ? Color.white : Color.grey);
			previousAcbButton.TextColor = M.m<ControlBlock>(I => (I.MainConstruct.iBlockTypeStorage.AcbStore.Count > 1) ? Color.white : Color.grey);
		}

        /// <summary>
        /// Public and static; it is set by the static constructor and shared by all instances.
        /// </summary>
        public static ILocFile _locFile;

		/// <summary>
		/// Captured at construction and passed on unchanged to AcbUiHelper.NextAcb and PreviousAcb.
		/// </summary>
		private readonly bool _partOBlueprintViewer;
	}
}
