/*
 * Builds the settings console for a warp drive controller: a window with a stats tab, a
 * responding-module tab and a trigger-control tab. The responding-module tab also gets a slider
 * for the governor's resting demand. GetTitle supplies that slider's label, adding the jump
 * distance implied by the current control value.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.WarpDrive.Ui
{
	public class WarpControllerUi : ConsoleUi<WarpDriveController>
	{
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = this.NewWindow(0, WarpControllerUi._locFile.Get("WindowTitle", "Warp controller settings", true), WindowSizing.GetLhs());
			consoleWindow.DisplayTextPrompt = false;
			string title = WarpControllerUi._locFile.Get("Header_WarpTriggerControl", "Warp trigger controls", true);
			string info = WarpControllerUi._locFile.Get("Text_WarpPositiveNegativeInfo", "Positive input warps if there is any energy available\nNegative input only warps if there is enough energy to cover the target distance", true);
			// The info text explains how the sign of the input changes warp behaviour; the tab
			// edits the controller's Control.
			ControlUiTab warpToggles = new ControlUiTab(consoleWindow, this._focus.Control, title, info);
			RespondingModuleTab respondingModuleTab = new RespondingModuleTab(consoleWindow, this._focus.MainConstruct.SettingsRestricted, this._focus.Responder, WarpControllerUi._locFile.Get("Tab_Controller", "Warp control", true));
			// Tab order matters here: the stats tab is first, so the next line opens the window on
			// it.
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new WarpStatsTab(consoleWindow, this._focus),
				respondingModuleTab,
				warpToggles
			});
			consoleWindow.Screen = consoleWindow.AllScreens[0];
			// The header and table are added to the responding-module tab only after the tab has
			// been registered with the window.
			respondingModuleTab.CreateHeader(WarpControllerUi._locFile.Get("Header_RotationRateController", "Rotation rate controller", true), new ToolTip(WarpControllerUi._locFile.Get("Header_RotationRateController_Tip", "Adjust the rate of rotation when in continuous or continuous (reverse) modes", true), 200f), InsertPosition.InsertAfter);
			ScreenSegmentTable screenSegmentTable = respondingModuleTab.CreateTableSegment(1, 1);
			screenSegmentTable.SqueezeTable = false;
			// A one-cell table holds a single slider bounded by the governor's _min and _max and
			// showing GovernedValue. Moving it writes the new value to GovernedValue.Us, the
			// resting demand, while the GetTitle label shows both the resting and the current
			// demand.
			screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._min), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._max), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), this._focus.Responder, M.m<AdvRespondingModuleVariableGoverner>(new Func<AdvRespondingModuleVariableGoverner, string>(this.GetTitle)), delegate(AdvRespondingModuleVariableGoverner I, float f)
			{
				I.GovernedValue.Us = f;
			}, (Func<AdvRespondingModuleVariableGoverner, float, string>)null, M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(WarpControllerUi._locFile.Get("Option_WarpDemand_Tip", "Chose a warp demand. Negative demands will trigger warps that use up a proportion of your charge. Positive demands will (try to) trigger warps that jump a fraction of your target distance.", true), 200f)), new string[]
			{
				"demand"
			}));
			return consoleWindow;
		}

		/// <summary>
		/// Builds the slider label from the resting and current demand, rounded to three places,
		/// then adds a distance in metres whose formula depends on the sign of the current demand.
		/// </summary>
		private string GetTitle(AdvRespondingModuleVariableGoverner I)
		{
			string text = WarpControllerUi._locFile.Format("Option_WarpDemand", "Resting <<demand>> {0}, current <<demand>> {1}", new object[]
			{
				Rounding.R3(I.GovernedValue),
				Rounding.R3(I.ControlValueNow)
			});
			float controlValueNow = I.ControlValueNow;
			if (controlValueNow > 0f)
			{
				// Positive demand is a fraction of the target distance, capped by the maximum
				// reachable distance: a 1000 m target, demand 0.5 and a 300 m maximum give
				// min(500, 300) = 300 m.
				float f = Mathf.Min(this._focus.Data.TargetDistance.Us * controlValueNow, this._focus.MaxTotalDistance(true));
				return text + string.Format(" <<[{0}m]>>", Rounding.R0(f));
			}
			if (controlValueNow < 0f)
			{
				// Negative demand is a fraction of the maximum distance: a 400 m maximum and
				// demand -0.25 give 100 m.
				float f2 = this._focus.MaxTotalDistance(true) * -controlValueNow;
				return text + string.Format(" <<[{0}m]>>", Rounding.R0(f2));
			}
			// Zero demand adds no distance suffix.
			return text;
		}

		public WarpControllerUi(WarpDriveController focus) : base(focus)
		{
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// Set after the base call so that any value the base assigns is replaced.
			base.GuiSettings.QGui = true;
		}

		/// <summary>
		/// Static, so all instances share one localisation file.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("WarpDrives_ControllerUI");
	}
}
