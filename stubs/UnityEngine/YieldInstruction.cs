// Stand-in for the engine's YieldInstruction, written from its callers: the base of what a coroutine yields.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
