// Stand-in for the engine's RigidbodyInterpolation, written from its callers.
namespace UnityEngine
{
	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}
}
