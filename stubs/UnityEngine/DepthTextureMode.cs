// Stand-in for the engine's DepthTextureMode, written from its callers.
namespace UnityEngine
{
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}
}
