/*
 * Control variables for yaw, pitch, roll and altitude; None is 0 and the default. Members are
 * numbered by position, so reordering them changes each member's number.
 */
using System;

[Serializable]
public enum ControlVariableType
{
	None,
	AerialYaw,
	NavalYaw,
	NavalPitch,
	AerialRoll,
	AerialPitch,
	AerialAltitudeControl,
	NavalRoll,
	GeneralPurposeRoll,
	GeneralPurposeHydrofoilPitch,
	GeneralPurposeHydrofoilAltitude,
	GeneralPurposePitch,
	GeneralPurposeAltitude,
	GeneralPurposeAltitudeTerrain,
	GeneralPurposeAirPumpAltitude,
	GeneralPurposeAltitudeTerrainAndWave
}
