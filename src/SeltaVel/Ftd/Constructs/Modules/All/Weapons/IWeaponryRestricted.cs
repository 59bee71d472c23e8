/*
 * Weapon registry: register and unregister ConstructableWeapon instances, read the full Weapons
 * list, and read four direction lists for forward, backward, right and left.
 */
using SeltaVel.Modding;
using System.Collections.Generic;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Constructs.Modules.All.Weapons
{
	public interface IWeaponryRestricted : IRestrictedModuleInterface
	{
		void RegisterWeapon(ConstructableWeapon constructableWeapon);

		void UnregisterWeapon(ConstructableWeapon constructableWeapon);

		List<ConstructableWeapon> Weapons { get; }

		/// <summary>
		/// Returns a single float weapon score.
		/// </summary>
		float GetWeaponScore();

		List<ConstructableWeapon> ForwardWeapons { get; }

		List<ConstructableWeapon> BackwardWeapons { get; }

		List<ConstructableWeapon> RightWeapons { get; }

		List<ConstructableWeapon> LeftWeapons { get; }
	}
}
