/*
 * Removes each fleet whose IsDeadBlueprintFleet check returns true from the handling BattleForce,
 * using ListRemover's collect-then-remove pass.
 */
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
	public class ListRemoverFleetIsBlueprint : ListRemover<IBattleFleet, BattleForce>
	{
		protected override bool NotNeeded(IBattleFleet thing)
		{
			return thing.IsDeadBlueprintFleet();
		}

		protected override void Remove(IBattleFleet thing, BattleForce handler)
		{
			handler.RemoveFleet(thing);
		}
	}
}
