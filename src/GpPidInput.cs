/*
 * Roll is set to 10, so Pitch is 11 and Yaw is 12, and no member has a value from 5 to 9.
 */
using System;

[Serializable]
public enum GpPidInput
{
	None,
	AltitudeAboveSeaLevel,
	AltitudeAboveWaves,
	AltitudeAboveTerrain,
	AltitudeAboveTerrainAndWaves,
	Roll = 10,
	Pitch,
	Yaw
}
