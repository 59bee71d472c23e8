/*
 * How far a projectile continues: none, to the other side, or fully.
 */
using System;

[Serializable]
public enum enumProjectileContinue
{
	none,
	otherside,
	full
}
