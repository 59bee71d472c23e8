/*
 * Field-of-regard shapes; None is 4, so the default value is SquareProjection, not None.
 */
using System;

[Serializable]
public enum DetectionFieldOfRegardType
{
	SquareProjection,
	CircularProjection,
	Spherical,
	Donut,
	None
}
