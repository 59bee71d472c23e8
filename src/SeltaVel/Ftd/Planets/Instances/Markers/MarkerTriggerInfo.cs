namespace SeltaVel.Ftd.Planets.Instances.Markers
{
	/// <summary>
	/// Two trigger scopes; AllVehicles is 0, the default.
	/// </summary>
	public enum MarkerTriggerInfo
	{
		AllVehicles,
		VehicleOfTeam
	}
}
