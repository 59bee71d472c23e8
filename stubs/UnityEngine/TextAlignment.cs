// Stand-in for the engine's TextAlignment, written from its callers.
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
}
