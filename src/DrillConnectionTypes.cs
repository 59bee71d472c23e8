/*
 * Drill connection categories numbered 0 to 4; PowerInputs is the default.
 */
using System;

[Serializable]
public enum DrillConnectionTypes
{
	PowerInputs,
	TorqueAmplifiers,
	Extensions,
	LargeBits,
	SmallBits
}
