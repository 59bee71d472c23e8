/*
 * Outcome of running a boot instruction: still in progress, done, or failed so the sequence
 * aborts.
 */
namespace SeltaVel.Boot
{
	public enum InstructionState
	{
		InProgress,
		Done,
		FailedAndAbortSequence
	}
}
