// Stand-in for the engine's RenderTextureReadWrite, written from its callers.
namespace UnityEngine
{
	public enum RenderTextureReadWrite
	{
		Default = 0,
		Linear = 1,
		sRGB = 2
	}
}
