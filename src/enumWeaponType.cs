/*
 * Weapon kinds, from cannon to fire control computer.
 */
using System;

[Serializable]
public enum enumWeaponType
{
	cannon,
	missile,
	laser,
	harpoon,
	turret,
	missilecontrol,
    fireControlComputer
}
