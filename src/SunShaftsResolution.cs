/*
 * Three resolution levels, Low 0, Normal 1 and High 2, so the default is Low rather than Normal.
 */
using UnityEngine;

public enum SunShaftsResolution
{
	Low,
	Normal,
	High
}
