/*
 * Returns true when value and flags share at least one set bit, so any single flag in the mask is
 * enough.
 */
using System.Runtime.CompilerServices;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public static class SpecialSupplyResultFlagExtensions
	{
		public static bool HasAFlagNoGarbage(this global::SeltaVel.Ftd.Rz.Transfer.SupplyGroups.SpecialSupplyResultFlag value, global::SeltaVel.Ftd.Rz.Transfer.SupplyGroups.SpecialSupplyResultFlag flags)
		{
			return (value & flags) != global::SeltaVel.Ftd.Rz.Transfer.SupplyGroups.SpecialSupplyResultFlag.NONE;
		}
	}
}
