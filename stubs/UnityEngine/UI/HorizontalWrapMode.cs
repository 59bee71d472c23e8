// Stand-in for the engine's HorizontalWrapMode, written from its callers.
namespace UnityEngine.UI
{
	public enum HorizontalWrapMode
	{
		Wrap = 0,
		Overflow = 1
	}
}
