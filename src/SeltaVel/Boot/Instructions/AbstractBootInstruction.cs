/*
 * Base for boot steps; Run is called each tick until it stops returning InProgress.
 */
namespace SeltaVel.Boot.Instructions
{
	public abstract class AbstractBootInstruction : IBootInstruction
	{
		public abstract InstructionState Run();
	}
}
