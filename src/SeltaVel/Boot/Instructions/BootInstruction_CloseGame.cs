/*
 * Requests a game quit through a fresh GameEvents instance and finishes in one tick.
 */
using SeltaVel.Core.Timing;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_CloseGame : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			new GameEvents().__GameQuit();
			return InstructionState.Done;
		}
	}
}
