// Stand-in for the engine's ImagePosition, written from its callers.
namespace UnityEngine
{
	public enum ImagePosition
	{
		ImageLeft = 0,
		ImageAbove = 1,
		ImageOnly = 2,
		TextOnly = 3
	}
}
