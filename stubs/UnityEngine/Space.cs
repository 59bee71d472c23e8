// Stand-in for the engine's Space, written from its callers.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
