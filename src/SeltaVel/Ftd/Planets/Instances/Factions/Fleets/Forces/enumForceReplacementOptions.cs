namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
	/// <summary>
	/// Five replacement options, valued 0 to 4; User is default.
	/// </summary>
	public enum enumForceReplacementOptions
	{
		User,
		AllFactions,
		OwnFaction,
		User_AllFactions,
		User_OwnFaction
	}
}
