/*
 * Warp destinations, with none as the default 0.
 */
using System;

[Serializable]
public enum enumWarpOptions
{
	none,
	teleporter,
	chair,
	force,
    constructable
}
