/*
 * Builds a gearbox tab for a steam crank gearbox in two parts. A four-column info table shows the
 * shaft's maximum RPM, its kinetic energy at that RPM and the gearbox power at the RPM limit, each
 * read from the gearbox node when displayed. Under a Configuration header, a three-column slider
 * table edits PowerLimit, RpmLimit as a percentage, and the power creator's Priority as an
 * integer. AddInfoRow and AddSliderRow pad each row with empty cells so the cell counts match the
 * column counts of the tables they fill.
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
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamGearboxTab : SuperScreen<SteamCrankGearbox>
	{
		static SteamGearboxTab()
		{
			SteamGearboxTab._locFile = Loc.GetFile("Steam_GearboxTab");
		}

		public SteamGearboxTab(ConsoleWindow window, SteamCrankGearbox focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamGearboxTab._locFile.Get("WindowTitle", "Gearbox configuration", true), new ToolTip(SteamGearboxTab._locFile.Get("WindowTitle_Tip", "Gearbox configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddSliders();
		}

		protected void AddSliders()
		{
			// Four columns, matching the four cells AddInfoRow adds per call, so the three
			// readouts below make three rows.
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 3);
			screenSegmentTable.SpaceAbove = 10f;
			screenSegmentTable.SpaceBelow = 20f;
			// Hz times 60 converts revolutions per second to RPM, shown to one decimal; for
			// example, 20 Hz shows as 1200.
			SubjectiveDisplay<SteamCrankGearbox> maxRpmDisplay = new SubjectiveDisplay<SteamCrankGearbox>(this._focus, M.m<SteamCrankGearbox>((SteamCrankGearbox I) => string.Format("<<{0}>>", Rounding.R1(60f * I.Node.MaxRotationHz))), M.m<SteamCrankGearbox>(new ToolTip(SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxRpm_Tip", "Maximum RPM with the current limit", true), 200f)));
			SubjectiveDisplay<SteamCrankGearbox> maxKineticDisplay = new SubjectiveDisplay<SteamCrankGearbox>(this._focus, M.m<SteamCrankGearbox>((SteamCrankGearbox I) => string.Format("<<{0}>>", Rounding.R0(I.Node.MaxKinetic))), M.m<SteamCrankGearbox>(new ToolTip(SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxKinetic_Tip", "Maximum kinetic energy of the shaft, at the current RPM limit", true), 200f)));
			// Rounded to a whole number, like the kinetic energy readout above it.
			SubjectiveDisplay<SteamCrankGearbox> maxPowerDisplay = new SubjectiveDisplay<SteamCrankGearbox>(this._focus, M.m<SteamCrankGearbox>((SteamCrankGearbox I) => string.Format("<<{0}>>", Rounding.R0(I.Node.MaxGearboxPower(false)))), M.m<SteamCrankGearbox>(new ToolTip(SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxGearboxPower_Tip", "Maximum gearbox power generation, when the shaft rotates at the RPM limit", true), 200f)));
			this.AddInfoRow(screenSegmentTable, SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxRpm", "Maximum RPM", true), maxRpmDisplay);
			this.AddInfoRow(screenSegmentTable, SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxKinetic", "Maximum RPM kinetic energy", true), maxKineticDisplay);
			this.AddInfoRow(screenSegmentTable, SteamGearboxTab._locFile.Get("Steam_GearboxTab_MaxPower", "Maximum RPM gearbox power", true), maxPowerDisplay);
			// The header is created after the info table, so on the screen it appears below the
			// readouts and above the sliders.
			this.CreateHeader(SteamGearboxTab._locFile.Get("Header_Configuration", "Configuration", true), new ToolTip(SteamGearboxTab._locFile.Get("Header_Configuration_Tip", "Configure the gearbox here", true), 200f), InsertPosition.NewLineEnd);
			VarFloatClamp powerLimit = this._focus.Data.PowerLimit;
			// Three columns, matching the spacer, slider and spacer that AddSliderRow adds per
			// call.
			ScreenSegmentTable sliderTable = this.CreateTableSegment(3, 3);
			sliderTable.SpaceAbove = 10f;
			sliderTable.SqueezeTable = true;
			SubjectiveFloatClampedWithBar<VarFloatClamp> powerLimitSlider = SubjectiveFloatClampedWithBar<VarFloatClamp>.Quick(powerLimit, powerLimit.Min, powerLimit.Max, 1f, M.m<VarFloatClamp>((VarFloatClamp x) => x.Us), SteamGearboxTab._locFile.Get("Bar_MaximumPowerCreation", "Maximum power creation {0}", true), delegate(VarFloatClamp I, float f)
			{
				I.Us = f;
			}, new ToolTip(SteamGearboxTab._locFile.Get("Bar_MaximumPowerCreation_Tip", "Limit the power production", true), 200f));
			// RpmLimit is held as a fraction and shown as a percent, so 0.755 displays as 75.5%.
			// The member is named by a string, so the compiler does not check it against
			// SteamCrankGearboxData.
			SubjectiveFloatClampedWithBar<Var<float>> rpmLimitSlider = Quick.Slider<SteamCrankGearboxData>(this._focus.Data, (SteamCrankGearboxData D) => "RpmLimit", (float f) => string.Format("{0}%", Rounding.R1(f * 100f)));
			this.AddSliderRow(sliderTable, powerLimitSlider);
			this.AddSliderRow(sliderTable, rpmLimitSlider);
			// Priority is read from PriorityData, a separate PowerCreatorData object, not from the
			// gearbox data the two sliders above edit.
			this.AddSliderRow(sliderTable, Quick.SliderInt<PowerCreatorData>(this._focus.PriorityData, (PowerCreatorData x) => "Priority", null));
		}

		/// <summary>
		/// Four cells per call fill one row of the four-column info table, with the label and value
		/// in the middle columns.
		/// </summary>
		protected void AddInfoRow(ScreenSegmentTable table, string text, IInterpretter interpretter)
		{
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
			table.AddInterpretter<IInterpretter>(interpretter);
			table.AddInterpretter<Empty>(new Empty());
		}

		/// <summary>
		/// Has no label cell because each slider carries its own text; the three cells fill one row
		/// of the three-column slider table.
		/// </summary>
		protected void AddSliderRow(ScreenSegmentTable table, IInterpretter interpretter)
		{
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<IInterpretter>(interpretter);
			table.AddInterpretter<Empty>(new Empty());
		}

		public static ILocFile _locFile;
	}
}
