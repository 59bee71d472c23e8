/*
 * Shadow switch with explicit values, Off as 0 and On as 1, so casts to int stay fixed even if the
 * members are reordered.
 */
using UnityEngine;

public enum LightShadowsType
{
	Off = 0,
	On = 1
}
