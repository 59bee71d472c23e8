/*
 * Supplies the figures offscreen combat reads: offensive strength metrics, speed, altitude, cost
 * and health values, a name and visibility. ExtraDamage is the one member, besides the inherited
 * deleted flag, that callers can set.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IOffscreenBattleForce : ICommonForce
	{
		SeltaVel.Ftd.Fleets.Forces.StrengthMetrics GetOffensiveStrengthMetrics();

		float TopSpeed { get; }

		float MaxAltitude { get; }

		float MaterialCostOfBlueprint { get; }

		float ExtraDamage { get; set; }

		float StateOfRepairAccountingForExtraDamage { get; }

		float MaterialCostPlusMaterials { get; }

		float EffectiveHealthPerMaterial { get; }

		string Name { get; }

		bool Visible { get; }
	}
}
