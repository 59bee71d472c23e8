using System;

namespace SeltaVel.Ftd.Planets
{
	/// <summary>
	/// Bit flags where Own (15) holds every bit; Allied (5) and NextToOwn (3) share only bit 1, and
	/// Enemy is 0.
	/// </summary>
	[Flags]
	public enum BoardSectionPermission
	{
		Enemy = 0,
		NextToAllied = 1,
		NextToOwn = 3,
		Allied = 5,
		Own = 0xF
	}
}
