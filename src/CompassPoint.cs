/*
 * Four compass directions plus Origin, numbered 0 through 4.
 */
using System;

[Serializable]
public enum CompassPoint
{
	North,
	East,
	South,
	West,
	Origin
}
