/*
 * Refinery component that adds one coker to its node's tally on each feeler pass and shows its
 * name and effect in the tooltip.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class FuelRefineryCoker : OilToFuelComponent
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
		this.Node.Cokers++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(FuelRefineryCoker._locFile.Get("SpecialName", "Coker", true), FuelRefineryCoker._locFile.Get("SpecialDescription", "Increases the (transport/cost) efficiency", true));
		// The shared refinery tooltip is added only once the component belongs to a node.
		if (this.Node != null)
		{
			this.Node.GoverningBlock.AppendCommonTooltip(tip);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Refinery_Coker");
}
