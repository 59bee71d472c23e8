// Stand-in for the engine's LightShadows, written from its callers.
namespace UnityEngine
{
	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}
}
