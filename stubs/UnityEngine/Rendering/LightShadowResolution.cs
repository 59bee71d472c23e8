// Stand-in for the engine's LightShadowResolution, written from its callers.
namespace UnityEngine.Rendering
{
	public enum LightShadowResolution
	{
		FromQualitySettings = -1,
		Low = 0,
		Medium = 1,
		High = 2,
		VeryHigh = 3
	}
}
