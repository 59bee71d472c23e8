/*
 * Saved settings for a belt-fed autoloader: one slider-backed reload delay, default 60, ranging 1
 * to 120.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class BeltfedData : PrototypeSystem
{
	[Slider(0u, "", "", 1f, 120f, 0.1f)]
	public VarFloatClamp TimeBeforeReload
	{
		get;
		set;
	} = new VarFloatClamp(60f, 1f, 120f, NoLimitMode.None);


	public BeltfedData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
