/*
 * Saved generator settings: the share of thrust reserved for the generator, default 0.2, clamped
 * to 0..1 and edited with a 0.01 slider step, and the output mode, which defaults to Power.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

public class JetGeneratorData : PrototypeSystem
{
	[LocalSliderScraped(0u, "###CustomJet_JetGenerator.Attribute_MaxThrustFractionUsed", "Maximum thrust fraction used for generator", "Maximum thrust fraction used for power generation", 0f, 1f, 0.01f)]
	public VarFloatClamp MaxThrustFractionUsed { get; set; } = new VarFloatClamp(0.2f, 0f, 1f, NoLimitMode.UpperLowerEqual);

	[LocalVariableScraped(1u, "###CustomJet_JetGenerator.Attribute_Mode", "Mode", "What the output of the generator should be")]
	public Var<JetGeneratorMode> Mode { get; set; } = new Var<JetGeneratorMode>(JetGeneratorMode.Power);

	public JetGeneratorData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
