/*
 * Contract exposing an item definition, firepower, power used, ammo per second and projectile
 * health per second.
 */
using SeltaVel.Modding.Types;

namespace SeltaVel.Blocks.Weapons
{
	public interface IBlockWithFirepowerStats
	{
		ItemDefinition item { get; }

		float GetFirePower();

		float GetPowerUsed();

		float GetAmmoPerSec();

		float GetProjectileHealthPerSec();
	}
}
