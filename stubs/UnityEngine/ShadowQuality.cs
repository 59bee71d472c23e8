// Stand-in for the engine's ShadowQuality, written from its callers.
namespace UnityEngine
{
	public enum ShadowQuality
	{
		Disable = 0,
		HardOnly = 1,
		All = 2
	}
}
