/*
 * Builds the vent tab of the steam console: a header and a single slider for the pressure above
 * which the vent opens.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamVentTab : SuperScreen<SteamVent>
	{
		public SteamVentTab(ConsoleWindow window, SteamVent focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamVentTab._locFile.Get("WindowTitle", "Vent configuration", true), new ToolTip(SteamVentTab._locFile.Get("WindowTitle_Tip", "Vent configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddSliders();
		}

		protected void AddSliders()
		{
			base.CreateHeader(SteamVentTab._locFile.Get("Header_Configuration", "Minimum pressure", true), new ToolTip(SteamVentTab._locFile.Get("Header_Configuration_Tip", "Pressure above which the vent will open", true), 200f), InsertPosition.AddBelow);
			ScreenSegmentStandard screenSegmentStandard = this.CreateStandardSegment(InsertPosition.AddBelow);
			screenSegmentStandard.SpaceAbove = 10f;
			// The slider is bound to VentAbovePressure by member name, and its label multiplies by
			// ten before rounding, so a stored 1.5 reads as 15, the same scale the valve tab uses.
			screenSegmentStandard.AddInterpretter(Quick.Slider<SteamVentData>(this._focus.Data, (SteamVentData v) => "VentAbovePressure", (float v) => (Rounding.R1(10f * v)).ToString()));
		}

		public static ILocFile _locFile = Loc.GetFile("Steam_VentTab");
	}
}
