/*
 * Kinds of state: vehicle, player, flying player, projectile or number, with none as 0.
 */
using System;

[Serializable]
public enum enumStateType
{
	none,
	vehicle,
	player,
	flyingPlayer,
	projectile,
	number
}
