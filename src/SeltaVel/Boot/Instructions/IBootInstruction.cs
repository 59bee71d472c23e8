/*
 * Contract for one boot step, whose Run returns an InstructionState.
 */
namespace SeltaVel.Boot.Instructions
{
	public interface IBootInstruction
	{
		InstructionState Run();
	}
}
