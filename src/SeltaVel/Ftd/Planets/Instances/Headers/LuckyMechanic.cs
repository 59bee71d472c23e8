namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Three settings; Off is 1, so Leaderboard is the default.
	/// </summary>
	public enum LuckyMechanic
	{
		Leaderboard,
		Off,
		LeaderboardWithFactionOverride
	}
}
