/*
 * Builds the valve tab of the steam console: two pressure range bars, back and front, followed by
 * a separate table with a toggle for closing on breach. AddSliderRow places each control in the
 * middle of a three-column row.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.SteamEngines.Valves;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamValveTab : SuperScreen<SteamValve>
	{
		public SteamValveTab(ConsoleWindow window, SteamValve focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamValveTab._locFile.Get("WindowTitle", "Valve configuration", true), new ToolTip(SteamValveTab._locFile.Get("WindowTitle_Tip", "Valve configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddSliders();
		}

		protected void AddSliders()
		{
			base.CreateHeader(SteamValveTab._locFile.Get("Header_Configuration", "Pressure ranges", true), new ToolTip(SteamValveTab._locFile.Get("Header_Configuration_Tip", "Pressures ranges within which the valve will be open", true), 200f), InsertPosition.AddBelow);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(3, 3);
			screenSegmentTable.SpaceAbove = 10f;
			screenSegmentTable.SqueezeTable = true;
			// Each double-nub bar edits a range on ValveData by member name; its label shows the
			// value times ten after Rounding.R1, so a stored 2.5 reads as 25.
			this.AddSliderRow(screenSegmentTable, Quick.DoubleNubBar<SteamValveData>(this._focus.ValveData, (SteamValveData v) => "BackPressureRange", (float f) => (Rounding.R1(f * 10f)).ToString()));
			this.AddSliderRow(screenSegmentTable, Quick.DoubleNubBar<SteamValveData>(this._focus.ValveData, (SteamValveData v) => "FrontPressureRange", (float f) => (Rounding.R1(f * 10f)).ToString()));
			// The toggle gets its own table with more space above it, rather than sharing the
			// slider table.
			ScreenSegmentTable toggleTable = this.CreateTableSegment(3, 1);
			toggleTable.SpaceAbove = 20f;
			this.AddSliderRow(toggleTable, Quick.Toggle<SteamValveData>(this._focus.ValveData, (SteamValveData I) => "CloseOnBreach"));
		}

		protected void AddSliderRow(ScreenSegmentTable table, IInterpretter interpretter)
		{
			// Empty cells on either side centre the control within the three columns.
			table.AddInterpretter(new Empty());
			table.AddInterpretter(interpretter);
			table.AddInterpretter(new Empty());
		}

		public static ILocFile _locFile = Loc.GetFile("Steam_ValveTab");
	}
}
