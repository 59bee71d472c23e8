/*
 * Gauge-increase cannon component. Each time the feeler flows through, it adds one to the node's
 * gauge-increaser count. The stats derivation turns that count into a larger possible shell
 * diameter, capped at the maximum gauge. Its tooltip, tech info and connection hint come from its
 * localisation file.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonGaugeIncrease : CannonComponent
{
	public enum GaugeIncType
	{
		Top,
		Corner,
		Side
	}

	public static ILocFile _locFile;

	public GaugeIncType MeshType = GaugeIncType.Side;

	protected override int ConnectionType => 2;

	public override void FeelerFlowDown(CramFeeler feeler)
	{
		// Diameter grows by one GaugeIncrement per increaser. For example, three increasers give
		// MinGauge plus three increments, unless MaxGauge or the desired gauge is smaller.
		base.Node.Stats.GaugeIncreasers++;
	}

	public override BlockTechInfo GetTechInfo()
	{
		// The increment is multiplied by 1000 to show millimetres, so an increment of 0.005 reads
		// as 5.
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_InitialIncrease", "Increase in gauge [mm]"), Rounding.R0(1000f * CramConstants.GaugeIncrement)).AddStatement(_locFile.Format("TechInfo_MaxGauge", "Maximum gauge of firing piece is {0}m", CramConstants.MaxGauge)).AddStatement(_locFile.Get("TechInfo_Connect", "Connects to firing piece, connectors, and other gauge increasers"));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Gauge Increase"), _locFile.Get("SpecialDescription", "Increases the maximum possible gauge (caliber) of the gun"));
		base.AppendToolTip(tip);
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to CRAM firing piece, connector or another gauge increaser");
	}

	static CannonGaugeIncrease()
	{
		_locFile = Loc.GetFile("CRAM_GaugeIncrease");
	}
}
