/*
 * Bit flags; All is 3, Drones (1) combined with Subobjects (2).
 */
using System;

namespace SeltaVel.LASTCOMPILATION
{
	[Flags]
	public enum BlueprintRetrieveFlag
	{
		None = 0,
		Drones = 1,
		Subobjects = 2,
		All = 3
	}
}
