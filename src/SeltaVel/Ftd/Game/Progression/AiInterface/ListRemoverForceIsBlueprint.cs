/*
 * Drops every force whose State is Blueprint by calling RemoveForce on the handling BattleForce,
 * after ListRemover has collected all such forces from the sequence.
 */
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
	public class ListRemoverForceIsBlueprint : ListRemover<IBattleForce, BattleForce>
	{
		protected override bool NotNeeded(IBattleForce thing)
		{
			return thing.State == enumForceState.Blueprint;
		}

		protected override void Remove(IBattleForce thing, BattleForce handler)
		{
			handler.RemoveForce(thing);
		}
	}
}
