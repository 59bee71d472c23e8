namespace SeltaVel.Ftd.Persistence.Inits
{
	/// <summary>
	/// Two spawn positioning choices; OriginOrCentre is 0, the default.
	/// </summary>
	public enum SpawnPositioning
	{
		OriginOrCentre,
		Simple
	}
}
