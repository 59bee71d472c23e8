namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	/// <summary>
	/// Two visibility choices; AlwaysVisible is 0, the default.
	/// </summary>
	public enum FactionDesignVisibility
	{
		AlwaysVisible,
		Secret
	}
}
