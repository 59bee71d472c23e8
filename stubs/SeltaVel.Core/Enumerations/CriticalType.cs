// Replacement for the framework's CriticalType (the kinds of critical hit a lucky shot can score), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum CriticalType
	{
		CRAM_FirepowerFiring,
		LinkAttachDestroyInOneHit,
		MainEngineCrippled,
		Maneuvering,
		Weapons
	}
}
