// Stand-in for the engine's TextClipping, written from its callers.
namespace UnityEngine
{
	public enum TextClipping
	{
		Overflow = 0,
		Clip = 1
	}
}
