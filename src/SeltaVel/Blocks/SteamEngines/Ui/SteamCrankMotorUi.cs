/*
 * Builds the settings window for a steam crank motor. The window is centred and holds a two-row
 * read-only table above two sliders. The rows show the output shaft's maximum RPM and the kinetic
 * energy per second it can receive. Both values are lambdas over the motor, so they reflect its
 * values whenever they are read. Below the table, one slider edits the data's RpmRatio and another
 * edits PowerLimit within its own bounds.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCrankMotorUi : ConsoleUi<SteamCrankMotor>
	{
		static SteamCrankMotorUi()
		{
			SteamCrankMotorUi._locFile = Loc.GetFile("Steam_Crank_MotorUI");
		}

		public SteamCrankMotorUi(SteamCrankMotor focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamCrankMotorUi._locFile.Get("WindowTitle", "Transmission motor config", true), WindowSizing.GetSizeCentral(0.35f, 0.25f));
			consoleWindow.DisplayTextPrompt = false;
			string maxRpmLabel = SteamCrankMotorUi._locFile.Get("Steam_Crank_MotorUI_MaxRpmText", "Maximum RPM for output shaft:", true);
			// MaxRotationHz is revolutions per second, so multiplying by 60 gives RPM. For
			// example, 12.5 Hz shows as 750, rounded to one decimal.
			SubjectiveDisplay<SteamCrankMotor> maxRpmDisplay = new SubjectiveDisplay<SteamCrankMotor>(this._focus, M.m<SteamCrankMotor>((SteamCrankMotor I) => string.Format("<<{0}>>", Rounding.R1(I.Node.MaxRotationHz * 60f))), null);
			string maxPowerLabel = SteamCrankMotorUi._locFile.Get("Steam_Crank_MotorUI_MaxPowerText", "Maximum kinetic energy/s to output shaft:", true);
			// Shows the power limit scaled by the crank motor efficiency constant, so the figure
			// is what reaches the shaft rather than the limit itself. For example, a limit of 100
			// with an efficiency of 0.8 would show 80.
			SubjectiveDisplay<SteamCrankMotor> maxPowerDisplay = new SubjectiveDisplay<SteamCrankMotor>(this._focus, M.m<SteamCrankMotor>((SteamCrankMotor I) => string.Format("<<{0}>>", Rounding.R1(I.Data.PowerLimit * SteamConstants.CrankMotorEfficiency))), null);
			// Four columns, so each AddDataRow call fills exactly one row.
			ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(4, 2);
			screenSegmentTable.SqueezeTable = true;
			screenSegmentTable.SpaceAbove = 30f;
			screenSegmentTable.SpaceBelow = 10f;
			this.AddDataRow(screenSegmentTable, maxRpmLabel, maxRpmDisplay);
			this.AddDataRow(screenSegmentTable, maxPowerLabel, maxPowerDisplay);
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.NewLineEnd);
			// The member is named by the string "RpmRatio" rather than a typed access, so the
			// compiler does not check it against SteamCrankMotorData.
			screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<SteamCrankMotorData>(this._focus.Data, (SteamCrankMotorData t) => "RpmRatio", null));
			// Range comes from PowerLimit's own Min and Max with step 1, and the value is read and
			// written through Us.
			screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<VarFloatClamp>>(SubjectiveFloatClampedWithBar<VarFloatClamp>.Quick(this._focus.Data.PowerLimit, this._focus.Data.PowerLimit.Min, this._focus.Data.PowerLimit.Max, 1f, M.m<VarFloatClamp>((VarFloatClamp x) => x.Us), SteamCrankMotorUi._locFile.Get("Bar_MaximumPowerUse", "Maximum power use {0}", true), delegate(VarFloatClamp I, float f)
			{
				I.Us = f;
			}, new ToolTip(SteamCrankMotorUi._locFile.Get("Bar_MaximumPowerUse_Tip", "Limit the max power use of this motor", true), 200f)));
			return consoleWindow;
		}

		/// <summary>
		/// Adds four cells (spacer, label, value, spacer) to match the four-column table, so the
		/// label and value sit in the middle two columns.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
			table.AddInterpretter<IInterpretter>(subject);
			table.AddInterpretter<Empty>(new Empty());
		}

		public static ILocFile _locFile;
	}
}
