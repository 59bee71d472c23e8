/*
 * Holds the enemy simulator's prototype settings: one clamped duration in seconds, 60 by default,
 * limited to 10 through 600 and edited through a localised slider.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;


public class EnemySimData : PrototypeSystem
{
	[LocalSliderScraped(0U, "###AI_EnemySimulatorUI.Bar_Duration", "Duration {0}s", "The duration in seconds that this AI will remain on an enemy team. Set to 600 for infinite duration.", 10f, 600f, 1f)]
	public VarFloatClamp Duration { get; set; } = new VarFloatClamp(60f, 10f, 600f, NoLimitMode.Cannot);

	public EnemySimData(uint uniqueId) : base(uniqueId)
	{
	}
}
