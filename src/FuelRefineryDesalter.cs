/*
 * Refinery component that adds one desalter to its node's tally on each feeler pass. Its tech info
 * warns that extra desalters give no further effect, and its tooltip shows the reduced gas output.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class FuelRefineryDesalter : OilToFuelComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	public override void FeelerFlowDown(FuelRefineryFeeler feeler)
	{
		this.Node.Desalters++;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(FuelRefineryDesalter._locFile.Get("TechInfo_OnlyOneNeeded", "Only one desalter is needed - the effect does not stack", true));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// The percentage in the description is DesalterGasFactor times 100, so a factor of 0.3
		// would read as 30%.
		tip.SetSpecial_Name(FuelRefineryDesalter._locFile.Get("SpecialName", "Desalter", true), FuelRefineryDesalter._locFile.Format("SpecialDescription", "Reduces dangerous gas output to {0}%. Increases explosion damage from gases not burnt by flare stacks.", new object[]
		{
			(100f * FuelRefineryConstants.DesalterGasFactor).R0()
		}));
		if (this.Node != null)
		{
			this.Node.GoverningBlock.AppendCommonTooltip(tip);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Refinery_Desalter");
}
