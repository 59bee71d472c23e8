// Stand-in for the engine's ParticleSystemStopBehavior, written from its callers.
namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}
}
