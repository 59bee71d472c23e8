/*
 * A [Flags] enum with one bit per member, so outputs combine with |. For example, PropulsionRoll |
 * PropulsionPitch is 3, and None is 0.
 */
using System;

[Flags]
[Serializable]
public enum GpPidOutput
{
	None = 0,
	PropulsionRoll = 1,
	PropulsionPitch = 2,
	PropulsionVertical = 4,
	HydrofoilAngle = 8,
	AirpumpFraction = 0x10,
	A = 0x20,
	B = 0x40,
	C = 0x80,
	StimPrimary = 0x100,
	StimSecondary = 0x200,
	StimTertiary = 0x400,
	PrimaryDrive = 0x800,
	SecondaryDrive = 0x1000,
	TertiaryDrive = 0x2000
}
