/*
 * NewExplosion takes a position, damage per frame, expansions per frame, a frame count and an
 * IDamageLogger.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	public interface IBlockToConstructComplexExplosion
	{
		void NewExplosion(Vector3i AP, float damagePerFrame, int expansionsPerFrame, int numberOfFrames, IDamageLogger gunner);
	}
}
