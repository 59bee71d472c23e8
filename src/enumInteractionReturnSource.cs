/*
 * Source of an interaction return: none, a projectile or a block.
 */
using System;

[Serializable]
public enum enumInteractionReturnSource
{
	none,
	projectile,
	block
}
