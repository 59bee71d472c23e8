/*
 * Releases weapon control and checks a weapon slot mask. IsNull is a settable property here, and
 * NetPlayer exposes the network player.
 */
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar
{
	public interface IControllingWeapon
	{
		void RemoveControl(ConstructableWeapon CW);

		bool IsControllingRightNow(int weaponSlotMask);

		bool IsNull { get; set; }

		NetworkPlayer NetPlayer { get; }
	}
}
