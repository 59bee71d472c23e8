/*
 * Combinable spawn flags; each is a distinct power of two, so members can be OR'ed together.
 */
using System;

namespace Assets.Scripts
{
	[Flags]
	public enum SpawnInstructions
	{
		None = 0,
		ForceDamage = 2,
		IgnoreDamage = 4,
		Creative = 8,
		MaintainState = 16,
		PrepareForAction = 32,
		WipeState = 64,
		Faction = 128
	}
}
