/*
 * Saved settings for the sensor scrambler, holding one target power clamped to 0..20000 with a
 * default of 1000, exposed as a slider over the same range.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class SensorScramblerData : PrototypeSystem
{
	[LocalSliderScraped(0u, "###AI_SensorScrambler.Attribute_PowerToUse", "Power to use {0}", "Power use determines the strength of the scrambler's interference", 0f, 20000f, 10f, 1000f)]
	public VarFloatClamp TargetPower { get; set; } = new VarFloatClamp(1000f, 0f, 20000f);


	public SensorScramblerData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
