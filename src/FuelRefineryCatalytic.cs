/*
 * Refinery component that adds one catalytic cracker to its node's tally each time the refinery's
 * feeler passes through it, and shows its name and effect in its tooltip.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class FuelRefineryCatalytic : OilToFuelComponent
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
		// Counts once per feeler pass, and the node must already be set when this runs.
		this.Node.Crackers++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(FuelRefineryCatalytic._locFile.Get("SpecialName", "Catalytic cracker", true), FuelRefineryCatalytic._locFile.Get("SpecialDescription", "Increases the throughput of materials that can be processed by the refinery", true));
		if (this.Node != null)
		{
			this.Node.GoverningBlock.AppendCommonTooltip(tip);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Refinery_CatalyticCracker");
}
