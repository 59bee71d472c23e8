using System;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
	/// <summary>
	/// Bit flags; None is 0 and ResourceIsSeparate sets bit 1.
	/// </summary>
	[Flags]
	public enum ControlLimitations
	{
		None = 0,
		ResourceIsSeparate = 1
	}
}
