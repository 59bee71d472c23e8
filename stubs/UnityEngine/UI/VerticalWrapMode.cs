// Stand-in for the engine's VerticalWrapMode, written from its callers.
namespace UnityEngine.UI
{
	public enum VerticalWrapMode
	{
		Truncate = 0,
		Overflow = 1
	}
}
