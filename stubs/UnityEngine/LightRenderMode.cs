// Stand-in for the engine's LightRenderMode, written from its callers.
namespace UnityEngine
{
	public enum LightRenderMode
	{
		Auto = 0,
		ForcePixel = 1,
		ForceVertex = 2
	}
}
