namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
	/// <summary>
	/// Two override choices; None is 0, the default.
	/// </summary>
	public enum WorldStateForceAiModeOverride
	{
		None,
		FleetMove
	}
}
