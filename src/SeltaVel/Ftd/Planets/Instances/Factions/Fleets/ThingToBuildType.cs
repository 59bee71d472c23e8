namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	/// <summary>
	/// Two build target types; Design is 0, the default.
	/// </summary>
	public enum ThingToBuildType
	{
		Design,
		Corporation
	}
}
