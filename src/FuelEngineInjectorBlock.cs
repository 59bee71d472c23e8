/*
 * A fuel injector attachment: during a feeler pass it joins the cylinder the feeler last visited,
 * and supplies the fuel rate and power-per-fuel used in power precalculation.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class FuelEngineInjectorBlock : FuelEngineCylinderAddon
{
	public static ILocFile _locFile = Loc.GetFile("FuelEngines_FuelInjecftor");

	public override float FuelPerSec => FuelConstants.InjectorFuelPerSec;

	protected override void ProcessFeeler(FuelEngineFeeler feeler, bool isFirstPass = true)
	{
		// Relies on FeelerFlowDown having set lastCylinder. isFirstPass is not consulted.
		feeler.lastCylinder.Injectors.Add(this);
	}

	public override float PowerPerFuel(bool isPrecalc = false)
	{
		// The result is the same whether or not this is a precalc pass.
		return FuelConstants.BaseFuelToPower;
	}

	protected override void AppendTitle(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Injector"), _locFile.Get("SpecialDescription", "Compact cylinder attachment that provides lots of power, at the cost of low fuel efficiency."));
	}
}
