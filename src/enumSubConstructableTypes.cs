/*
 * Subconstructable kinds: turret, spinner or piston, with Unknown as 0.
 */
using System;

[Serializable]
public enum enumSubConstructableTypes
{
	Unknown,
	Turret,
	Spinner,
	Piston
}
