/*
 * Builds the turbine tab of the steam console, holding one bar that sets the generator's energy
 * limit. The bar reads and writes EnergyLimit.Us directly and takes its range from the clamp's own
 * Min and Max.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamTurbineTab : SuperScreen<SteamTurbineGenerator>
	{
		public SteamTurbineTab(ConsoleWindow window, SteamTurbineGenerator focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamTurbineTab._locFile.Get("WindowTitle", "Turbine configuration", true), new ToolTip(SteamTurbineTab._locFile.Get("WindowTitle_Tip", "Turbine configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddSliders();
		}

		protected void AddSliders()
		{
			base.CreateHeader(SteamTurbineTab._locFile.Get("Header_Configuration", "Configuration", true), new ToolTip(SteamTurbineTab._locFile.Get("Header_Configuration_Tip", "Configure the turbine here", true), 200f), InsertPosition.AddBelow);
			// A single-cell table holds only the bar; SqueezeTable is turned off here, unlike the
			// other steam tabs.
			ScreenSegmentTable table = this.CreateTableSegment(1, 1);
			table.SpaceAbove = 20f;
			table.SqueezeTable = false;
			// Both delegates go through Us, so moving the bar writes the stored limit with no
			// separate apply step.
			table.AddInterpretter(SubjectiveFloatClampedWithBar<VarFloatClamp>.Quick(this._focus.Data.EnergyLimit, this._focus.Data.EnergyLimit.Min, this._focus.Data.EnergyLimit.Max, 1f, M.m<VarFloatClamp>((VarFloatClamp x) => x.Us), SteamTurbineTab._locFile.Get("Bar_MaximumEnergyCreation", "Maximum energy created/s {0}", true), delegate(VarFloatClamp I, float f)
			{
				I.Us = f;
			}, new ToolTip(SteamTurbineTab._locFile.Get("Bar_MaximumEnergyCreation_Tip", "Limit the energy production", true), 200f)));
		}

		public static ILocFile _locFile = Loc.GetFile("Steam_TurbineTab");
	}
}
