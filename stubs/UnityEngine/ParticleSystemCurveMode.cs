// Stand-in for the engine's ParticleSystemCurveMode, written from its callers.
namespace UnityEngine
{
	public enum ParticleSystemCurveMode
	{
		Constant = 0,
		Curve = 1,
		TwoCurves = 2,
		TwoConstants = 3
	}
}
