/// <summary>
/// Thirteen units with None at 0, so an unset PhysicUnits value reads as None.
/// </summary>
public enum PhysicUnits
{
	None,
	Seconds,
	Hours,
	Meters,
	MetersPerSecond,
	Degrees,
	DegreesPerSecond,
	Percent,
	RGB,
	RGBA,
	RadsPerSecond,
	RPM,
	CubeMeters
}
