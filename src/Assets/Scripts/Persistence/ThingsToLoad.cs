/*
 * Bit flags choosing what to load: All (63) sets all six bits, and AllExceptPersistence (31) drops
 * Persistence (32).
 */
using System;

namespace Assets.Scripts.Persistence
{
	[Flags]
	public enum ThingsToLoad
	{
		None = 0,
		WorldAndFaction = 1,
		Designers = 2,
		Campaigns = 4,
		Missions = 8,
		MultiplayerMaps = 16,
		Persistence = 32,
		All = 63,
		AllExceptPersistence = 31
	}
}
