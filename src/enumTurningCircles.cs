/*
 * Turning circle counts; each member's value equals its count, from none (0) to three (3).
 */
using System;

[Serializable]
public enum enumTurningCircles
{
	none,
	one,
	two,
	three
}
