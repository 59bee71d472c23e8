// Stand-in for the engine's ParticleSystemSimulationSpace, written from its callers.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1,
		Custom = 2
	}
}
