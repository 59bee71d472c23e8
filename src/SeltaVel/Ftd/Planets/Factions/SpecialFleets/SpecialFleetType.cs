namespace SeltaVel.Ftd.Planets.Factions.SpecialFleets
{
	/// <summary>
	/// Four special fleet types valued 0 to 3; None is the default.
	/// </summary>
	public enum SpecialFleetType
	{
		None,
		Combat,
		Resource,
		HQ
	}
}
