/*
 * Builds the transmission tab of the steam console: a read-only row showing the output shaft's top
 * speed in RPM, then a configuration header with a gear ratio slider. Build adds the info table
 * first and the slider segment below it.
 */
using SeltaVel.Core.Help;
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
	public class SteamTransmissionTab : SuperScreen<SteamCrankTransmission>
	{
		public SteamTransmissionTab(ConsoleWindow window, SteamCrankTransmission focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamTransmissionTab._locFile.Get("WindowTitle", "Transmission configuration", true), new ToolTip(SteamTransmissionTab._locFile.Get("WindowTitle_Tip", "Transmission configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddMaxRpmInfo();
			this.AddSlider();
		}

		protected void AddMaxRpmInfo()
		{
			string row0text = SteamTransmissionTab._locFile.Get("TransmissionUI_MaxRpmText", "Maximum RPM for output shaft:", true);
			// Multiplies Hz by 60 to get RPM before rounding, so a MaxRotationHz of 12.5 shows as
			// 750; the value is read from the node through the lambda rather than captured once.
			SubjectiveDisplay<SteamCrankTransmission> row0subject = new SubjectiveDisplay<SteamCrankTransmission>(this._focus, M.m<SteamCrankTransmission>((SteamCrankTransmission I) => string.Format("<<{0}>>", Rounding.R1(I.Node.MaxRotationHz * 60f))), null);
			// The 4 here matches the four cells AddDataRow adds for each row.
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 1);
			screenSegmentTable.SqueezeTable = true;
			screenSegmentTable.SpaceAbove = 30f;
			this.AddDataRow(screenSegmentTable, row0text, row0subject);
		}

		protected void AddSlider()
		{
			base.CreateHeader(SteamTransmissionTab._locFile.Get("Header_Configuration", "Configuration", true), new ToolTip(SteamTransmissionTab._locFile.Get("Header_Configuration_Tip", "Configure the transmission here", true), 200f), InsertPosition.AddBelow);
			ScreenSegmentStandard screenSegmentStandard = this.CreateStandardSegment(InsertPosition.AddBelow);
			screenSegmentStandard.SpaceAbove = 10f;
			// The slider is tied to the focus's data by the member name GearRatio rather than by a
			// getter.
			screenSegmentStandard.AddInterpretter(Quick.Slider<SteamCrankTransmissionData>(this._focus.Data, (SteamCrankTransmissionData x) => "GearRatio", null));
		}

		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			// Empty cells on both sides place the label and the value in the middle two columns.
			table.AddInterpretter(new Empty());
			table.AddInterpretter(StringDisplay.Quick(text));
			table.AddInterpretter(subject);
			table.AddInterpretter(new Empty());
		}

		public static ILocFile _locFile = Loc.GetFile("Steam_TransmissionTab");
	}
}
