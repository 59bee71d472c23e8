// Stand-in for the engine's WaitForFixedUpdate, written from its callers: a coroutine resumes after the next fixed step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
