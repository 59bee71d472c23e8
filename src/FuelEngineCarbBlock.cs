using SeltaVel.Core.Collections;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

/// <summary>
/// Carburettor: a cylinder attachment that burns fuel at the carburettor rate. The superchargers
/// next to it add power per fuel at low RPM, and the turbochargers feeding it add power per fuel
/// from the exhaust pressure passing through them.
/// </summary>
public class FuelEngineCarbBlock : FuelEngineCylinderAddon
{
	public static ILocFile _locFile = Loc.GetFile("FuelEngines_Carburettor");

	public ISimpleSafeCollection<FuelEngineSuperChargerBlock> SuperChargers = new SimpleSafeCollection<FuelEngineSuperChargerBlock>(6, true);

	public ISimpleSafeCollection<FuelEngineTurboChargerBlock> Turbos = new SimpleSafeCollection<FuelEngineTurboChargerBlock>(6, true);

	public int SuperChargerCount => SuperChargers.Count;

	public int TurboChargerCount => Turbos.Count;

	public override float FuelPerSec => FuelConstants.CarbFuelPerSec;

	/// <summary>
	/// Attaches to the cylinder the feeler last passed and becomes the carburettor the superchargers
	/// behind it join. The superchargers are gathered again on the first visit of each pass.
	/// </summary>
	protected override void ProcessFeeler(FuelEngineFeeler feeler, bool isFirstPass = true)
	{
		if (isFirstPass)
		{
			SuperChargers.Clear();
		}
		feeler.lastCylinder.Carbs.Add(this);
		feeler.lastCarb = this;
	}

	/// <summary>
	/// Base power per fuel plus the bonus of each supercharger (from the engine RPM) and of each
	/// turbocharger (from its exhaust pressure). The precalculation uses the RPM and pressures being
	/// precalculated.
	/// </summary>
	public override float PowerPerFuel(bool isPrecalc = false)
	{
		float bonus = 0f;
		if (Node != null)
		{
			float relativeRpm = isPrecalc ? Node.RpmToPrecalc : Node.RelativeRpm;
			bonus += SuperChargers.Count * FuelConstants.SuperChargerBonusFactor(relativeRpm);
		}
		for (int i = 0; i < Turbos.Count; i++)
		{
			FuelEngineTurboChargerBlock turbo = Turbos[i];
			bonus += FuelConstants.TurboChargerBonusFactor(isPrecalc ? turbo.PrecalcPressure : turbo.GasPressure);
		}
		return FuelConstants.BaseFuelToPower * (1f + bonus);
	}

	/// <summary>
	/// Called by the cylinder once its attachments have all been gathered again.
	/// </summary>
	public void ReaddingFinished()
	{
		SuperChargers.Done();
		Turbos.Done();
	}

	protected override void AppendTitle(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Carburettor"), _locFile.Get("SpecialDescription", "Cylinder attachment that burns fuel efficiently. Superchargers and turbochargers connected to it add power for each fuel burned."));
	}
}
