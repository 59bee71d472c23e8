using System;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The difficulty tiers of designs the enemy spawner may choose from; any mix of tiers can be
	/// selected at once.
	/// </summary>
	[Flags]
	public enum EnemySpawnDifficulty
	{
		Easy = 1,
		Medium = 2,
		Hard = 4,
		Godly = 8
	}
}
