/*
 * Bit flags Flash 1, Blast 2 and Smoke 4 combine by OR, so Flash | Smoke is 5; no member is named
 * for 0.
 */
using System;

[Flags]
public enum SpecialEffects
{
	Flash = 1,
	Blast = 2,
	Smoke = 4
}
