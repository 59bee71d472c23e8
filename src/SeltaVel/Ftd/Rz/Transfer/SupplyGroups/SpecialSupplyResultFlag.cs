/*
 * Bit flags; NONE aliases None (0), and both result bits together give 3.
 */
using System;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	[Flags]
	public enum SpecialSupplyResultFlag
	{
		None = 0,
		FillingCreatorToMax = 1,
		BeingFilledToMax = 2,
		NONE = None
	}
}
