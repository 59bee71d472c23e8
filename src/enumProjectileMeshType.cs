/*
 * Projectile mesh shapes, with unset as the default 0.
 */
using System;

[Serializable]
public enum enumProjectileMeshType
{
	unset,
	cannonball,
	autocannonshell
}
