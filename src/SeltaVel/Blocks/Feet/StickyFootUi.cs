/*
 * Builds a three-tab console for a sticky foot. The first tab is a StickyFootTab for the foot
 * itself, and the other two are for its forward and backward friction governors. Each friction tab
 * gets a header and a bar that sets the governor's resting value, while its label also shows the
 * friction in use now. While the window is open, UpdateWhenActive draws a green arrow from every
 * sticky foot on the construct that has an impact to that impact's point. The tab order matters
 * because the friction controls are added to AllScreens by index, 1 for forward and 2 for
 * backward.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Feet
{
	public class StickyFootUi : ConsoleUi<StickyFoot>
	{
		public static ILocFile _locFile;
		static StickyFootUi()
		{
			_locFile = Loc.GetFile("Land_StickyFootUI");
		}
		public StickyFootUi(StickyFoot foot) : base(foot)
		{
		}
		public override void UpdateWhenActive(ITimeStep t)
		{
			IVectorLineWrapper vectorLines = VectorLines.i.Current;
			// Every sticky foot on the focus's construct is drawn, not only the focus.
			foreach (StickyFoot stickyFoot in _focus.MainConstruct.iBlockTypeStorage.StickyFeet.Blocks)
			{
				// Feet with no current impact are skipped, since there is no point to draw the
				// arrow to.
				bool hasImpact = stickyFoot.Impact != null;
				if (hasImpact)
				{
					vectorLines.Arrow(stickyFoot.GameWorldPosition, stickyFoot.Impact.GameWorldPoint, Color.green, 2f, true, 2f);
				}
			}
		}
		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.QGui = true;
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, StickyFootUi._locFile.Get("WindowTitle_StickyFootUi", "Sticky foot UI", true), new CentralRectangle(0.5f, 0.9f));
			consoleWindow.DisplayTextPrompt = false;
			RespondingModuleTab forwardFrictionTab = new RespondingModuleTab(consoleWindow, _focus.MainConstruct.SettingsRestricted, _focus.ForwardFriction, StickyFootUi._locFile.Get("Tab_ForwardFriction", "Forward friction", true), null, null);
			RespondingModuleTab backwardFrictionTab = new RespondingModuleTab(consoleWindow, _focus.MainConstruct.SettingsRestricted, _focus.BackwardsFriction, StickyFootUi._locFile.Get("Tab_BackwardFriction", "Backward friction", true), null, null);
			// The order of this array sets the indices used below: 0 is the foot tab, 1 is forward
			// friction and 2 is backward friction.
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new StickyFootTab(consoleWindow, _focus),
				forwardFrictionTab,
				backwardFrictionTab
			});
			// Index 1 is the forward friction tab given second in the array above.
			consoleWindow.AllScreens[1].CreateHeader(StickyFootUi._locFile.Get("Header_ForwardsFriction", "Forwards friction", true), new ToolTip(StickyFootUi._locFile.Get("Header_ForwardsFriction_Tip", "Adjust the friction applied when the leg is pulling the vehicle forwards", true), 200f), InsertPosition.EndOfLastLine);
			ScreenSegmentTable forwardTable = consoleWindow.AllScreens[1].CreateTableSegment(1, 1, null);
			forwardTable.SqueezeTable = false;
			// The bar's bounds come from the governor's _min and _max, and it reads
			// GovernedValue.Us. The label shows both the resting value and ControlValueNow,
			// rounded with Rounding.R3.
			forwardTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(x => x._min), M.m<AdvRespondingModuleVariableGoverner>(x => x._max), M.m<AdvRespondingModuleVariableGoverner>(x => x.GovernedValue.Us), M.m<AdvRespondingModuleVariableGoverner>(0.1f), M.m<AdvRespondingModuleVariableGoverner>(0f), _focus.ForwardFriction, M.m<AdvRespondingModuleVariableGoverner>(I => StickyFootUi._locFile.Format("Option_RestingFriction", "Resting friction {0}, current friction {1}", new object[]
			{
				Rounding.R3(I.GovernedValue.Us),
				Rounding.R3(I.ControlValueNow)
			})), delegate(AdvRespondingModuleVariableGoverner I, float f)
			{
				// Only the resting value is written. The current friction in the label is read
				// from ControlValueNow and is not set here.
				I.GovernedValue.Us = f;
			}, (AdvRespondingModuleVariableGoverner I, float f) => StickyFootUi._locFile.Format("Option_RestingFriction_Change", "Set friction from {0} to {1}", new object[]
			{
				I.GovernedValue,
				f
			}), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(StickyFootUi._locFile.Get("Option_RestingFriction_Tip", "Set friction for pulling the vehicle forwards between 0 and 1", true), 200f)), new string[]
			{
				"friction"
			}));
			consoleWindow.AllScreens[2].CreateHeader(StickyFootUi._locFile.Get("Header_BackwardsFriction", "Backwards friction", true), new ToolTip(StickyFootUi._locFile.Get("Header_BackwardsFriction_Tip", "Adjust the friction applied when the leg is pulling the vehicle backwards", true), 200f), InsertPosition.EndOfLastLine);
			// Index 2 is the backward friction tab. The setup below mirrors the forward one but is
			// bound to BackwardsFriction.
			ScreenSegmentTable backwardTable = consoleWindow.AllScreens[2].CreateTableSegment(1, 1, null);
			backwardTable.SqueezeTable = false;
			backwardTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(x => x._min), M.m<AdvRespondingModuleVariableGoverner>(x => x._max), M.m<AdvRespondingModuleVariableGoverner>(x => x.GovernedValue.Us), M.m<AdvRespondingModuleVariableGoverner>(0.1f), M.m<AdvRespondingModuleVariableGoverner>(0f), _focus.BackwardsFriction, M.m<AdvRespondingModuleVariableGoverner>(I => StickyFootUi._locFile.Format("Option_RestingFriction2", "Resting friction {0}, current friction {1}", new object[]
			{
				Rounding.R3(I.GovernedValue.Us),
				Rounding.R3(I.ControlValueNow)
			})), delegate(AdvRespondingModuleVariableGoverner I, float f)
			{
				// As on the forward tab, the slider writes only the resting value of the backward
				// governor.
				I.GovernedValue.Us = f;
			}, (AdvRespondingModuleVariableGoverner I, float f) => StickyFootUi._locFile.Format("Option_RestingFriction2_Change", "Set friction from {0} to {1}", new object[]
			{
				I.GovernedValue,
				f
			}), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(StickyFootUi._locFile.Get("Option_RestingFriction2_Tip", "Set friction for pulling the vehicle forwards between 0 and 1", true), 200f)), new string[]
			{
				"friction"
			}));
			return consoleWindow;
		}
	}
}
