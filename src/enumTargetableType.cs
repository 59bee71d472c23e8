/*
 * Kinds of targetable thing, with None as the default 0.
 */
using System;

[Serializable]
public enum enumTargetableType
{
	None,
	Constructable,
	SyntheticTarget,
	Flare,
    Missile
}
