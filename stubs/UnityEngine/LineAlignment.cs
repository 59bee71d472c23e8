// Stand-in for the engine's LineAlignment, written from its callers.
namespace UnityEngine
{
	public enum LineAlignment
	{
		View = 0,
		TransformZ = 1,
		Local = 1
	}
}
