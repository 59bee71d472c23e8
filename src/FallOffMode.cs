/*
 * Fall-off shapes: Linear is 0 and the default, ExponentialAToB is 1.
 */
using System;

[Serializable]
public enum FallOffMode
{
	Linear,
	ExponentialAToB
}
