/*
 * Builds the configuration tab for a steam crank generator. When built, it adds a Configuration
 * header and a one-cell table that holds a single slider. The slider reads and writes the
 * generator data's EnergyLimit, bounded by that value's own Min and Max. All text comes from one
 * localisation file, which the static constructor loads once.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCrankGeneratorTab : SuperScreen<SteamCrankGenerator>
	{
		static SteamCrankGeneratorTab()
		{
			// Static, so every tab instance shares this one localisation file, and it is loaded
			// before any instance is built.
			SteamCrankGeneratorTab._locFile = Loc.GetFile("Steam_Crank_GeneratorTab");
		}

		public SteamCrankGeneratorTab(ConsoleWindow window, SteamCrankGenerator focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamCrankGeneratorTab._locFile.Get("WindowTitle", "Generator configuration", true), new ToolTip(SteamCrankGeneratorTab._locFile.Get("WindowTitle_Tip", "Generator configuration and overview", true), 200f));
			}
		}

		public override void Build()
		{
			this.AddSliders();
		}

		protected void AddSliders()
		{
			this.CreateHeader(SteamCrankGeneratorTab._locFile.Get("Header_Configuration", "Configuration", true), new ToolTip(SteamCrankGeneratorTab._locFile.Get("Header_Configuration_Tip", "Configure the generator here", true), 200f), InsertPosition.NewLineEnd);
			// The slider is bound to this object itself, and the setter delegate below writes into
			// it through Us.
			VarFloatClamp energyLimit = this._focus.Data.EnergyLimit;
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(1, 1);
			screenSegmentTable.SpaceAbove = 10f;
			screenSegmentTable.SqueezeTable = false;
			// Step is 1 between the limit's own Min and Max. Both getter and setter go through Us,
			// so dragging the bar to 40 sets Us to 40.
			screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<VarFloatClamp>>(SubjectiveFloatClampedWithBar<VarFloatClamp>.Quick(energyLimit, energyLimit.Min, energyLimit.Max, 1f, M.m<VarFloatClamp>((VarFloatClamp x) => x.Us), SteamCrankGeneratorTab._locFile.Get("Bar_MaximumEnergyCreation", "Maximum kinetic to battery energy conversion/s", true), delegate(VarFloatClamp I, float f)
			{
				I.Us = f;
			}, new ToolTip(SteamCrankGeneratorTab._locFile.Get("Bar_MaximumEnergyCreation_Tip", "Limit the energy creation", true), 200f)));
		}

		public static ILocFile _locFile;
	}
}
