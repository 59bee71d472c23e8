namespace SeltaVel.Ftd.Planets.Instances.Markers
{
	/// <summary>
	/// Three marker types valued 0 to 2; Ring is default.
	/// </summary>
	public enum MarkerType
	{
		Ring,
		Line,
		Flare
	}
}
