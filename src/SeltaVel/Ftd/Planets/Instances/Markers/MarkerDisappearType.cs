namespace SeltaVel.Ftd.Planets.Instances.Markers
{
	/// <summary>
	/// Two disappear types; Never is 0, the default.
	/// </summary>
	public enum MarkerDisappearType
	{
		Never,
		ObjectiveMet
	}
}
