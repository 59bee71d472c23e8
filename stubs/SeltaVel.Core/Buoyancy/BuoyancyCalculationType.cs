// Replacement for the framework's BuoyancyCalculationType (whether buoyancy is worked out block by block or by groups of blocks), written from its callers.
namespace SeltaVel.Core.Buoyancy
{
	public enum BuoyancyCalculationType
	{
		Full,
		Sparse
	}
}
