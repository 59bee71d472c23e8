namespace SeltaVel.Ftd.Planets.Instances.Markers
{
	/// <summary>
	/// Two appear types; Always is 0, the default.
	/// </summary>
	public enum MarkerAppearType
	{
		Always,
		ObjectiveMet
	}
}
