/*
 * Holds fixed tuning values for fuel refining: efficiencies, cracker and coker gas capacities and
 * rates, altitude limits, flare temperature and cooling, desalter factors and explosion damage
 * scales. Each is a static getter that returns a literal, so no instance is needed and none of the
 * values can be changed at runtime.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using Logger = SeltaVel.Core.Logger.AdvLogger;
using SeltaVel.Localisation;


public class FuelRefineryConstants
{
	public static float BaseEfficiency { get { return 0.5f; } }
	public static float MaxEfficiencyBonus { get { return 0.4f; } }
	public static float CrackerMaterialsPerSec { get { return 10; } }
	public static float MaxOptimalAltitude { get { return 40; } }
	public static float MaxAltitude { get { return 80; } }
	public static float CrackerGasCapacity { get { return 500; } }
	public static float CokerGasCapacity { get { return 250; } }
	public static float CrackerGasPerSec { get { return 10; } }
	public static float CokerGasPerSec { get { return 10; } }
	public static float FlareGasPerSec { get { return 100; } }
	public static float FlareMaxTemperature { get { return 5000; } }
	public static float FlareStackCoolingPerSec { get { return .05f; } }
	public static float DesalterGasFactor { get { return 0.4f; } }
	public static float DesalterBuildupHeMultiplier { get { return 2f;; } }
	public static float ExplosionDamagePerGasPerSec { get { return 40f; } }
	public static float ExplosionDamagePerGas { get { return 3f; } }
}
