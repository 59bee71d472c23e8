namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Two auto-assign types; AllTogether is 0, the default.
	/// </summary>
	public enum TeamAutoAssignType
	{
		AllTogether,
		IncrementallyIncreasing
	}
}
