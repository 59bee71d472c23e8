/*
 * Serializable two-value enum: Mine is 0 and AnotherInMultiplayer is 1.
 */
using System;

[Serializable]
public enum AvatarUsage
{
	Mine,
	AnotherInMultiplayer
}
