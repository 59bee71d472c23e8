// Stand-in for the engine's WaitForEndOfFrame, written from its callers: a coroutine resumes at the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
