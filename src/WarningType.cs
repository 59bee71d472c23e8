/// <summary>
/// Five warning kinds, from MissileDetected at 0 through MissileDetectedWithSonar at 4.
/// </summary>
public enum WarningType
{
	MissileDetected,
	ShellDetected,
	MissileSonarPingReceived,
	MissileRadarPingReceived,
	MissileDetectedWithSonar
}
