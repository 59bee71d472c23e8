/*
 * Detection kinds; Other is 0, so it is the default value.
 */
using System;

[Serializable]
public enum GlobalDetectionType
{
	Other,
	Visual,
	IR,
	Radar,
	Sonar
}
