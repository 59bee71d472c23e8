/*
 * Holds the three saved settings of a laser output regulator, each edited with a slider and
 * clamped to that slider's range. LaserNode reads BurstSize and MinimumShotEnergy to decide when
 * to hold fire.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class LaserOutputRegulatorData : PrototypeSystem
{
	public LaserOutputRegulatorData(uint uniqueId) : base(uniqueId)
	{
	}

	[LocalSliderScraped(0U, "###Laser_OutputRegulator.Attribute_CavityDischargeRate", "Cavity discharge rate %", "", 0.1f, 10f, 0.1f)]
	public VarFloatClamp DischargeRate { get; set; } = new VarFloatClamp(10f, 0.1f, 10f, NoLimitMode.None);

	/// <summary>
	/// Charge percent of all beams that a waiting node needs before it fires again.
	/// </summary>
	[LocalSliderScraped(1U, "###Laser_OutputRegulator.Attribute_MinChargeBeforeBurst", "Minimum charge % before starting burst", "", 0f, 100f, 0.1f)]
	public VarFloatClamp BurstSize { get; set; } = new VarFloatClamp(0f, 0f, 100f, NoLimitMode.None);

	/// <summary>
	/// Zero turns off waiting for charge in LaserNode.
	/// </summary>
	[LocalSliderScraped(2U, "###Laser_OutputRegulator.Attribute_MinShotEnergy", "Minimum shot energy", "", 0f, 100000f, 1f)]
	public VarFloatClamp MinimumShotEnergy { get; set; } = new VarFloatClamp(0f, 0f, 100000f, NoLimitMode.None);
}
