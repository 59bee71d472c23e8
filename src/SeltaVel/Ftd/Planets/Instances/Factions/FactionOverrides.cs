namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	/// <summary>
	/// Two override choices; None is 0, the default.
	/// </summary>
	public enum FactionOverrides
	{
		None,
		FlagAndFleetColors
	}
}
