/*
 * Persisted wireless channel, clamped to 0–9 and starting at 1. Channel 0 turns the link off.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class WirelessData : PrototypeSystem
{
	[IntSlider(0u, "", "", 0, 9)]
	public VarIntClamp Channel { get; set; } = new VarIntClamp(1, 0, 9, NoLimitMode.DoNothing);

	public WirelessData(uint uniqueId) : base(uniqueId)
	{
	}
}
