/*
 * One bit per index 0 to 5 plus masks; each AndBelow mask joined with the matching Above mask
 * gives All, e.g. 0x7 | 0x38 = 0x3F.
 */
using System;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	[Flags]
	public enum Inds
	{
		None = 0,
		Zero = 1,
		One = 2,
		Two = 4,
		Three = 8,
		Four = 0x10,
		Five = 0x20,
		All = 0x3F,
		AboveZero = 0x3E,
		OneAndBelow = 3,
		AboveOne = 0x3C,
		TwoAndBelow = 7,
		AboveTwo = 0x38,
		ThreeAndBelow = 0xF,
		AboveThree = 0x30,
		FourAndBelow = 0x1F,
		AboveFour = 0x20,
		FiveAndBelow = 0x3F,
		/// <summary>
		/// Each AndAbove equals the Above one lower, e.g. 0x3E.
		/// </summary>
		OneAndAbove = 0x3E,
		TwoAndAbove = 0x3C,
		ThreeAndAbove = 0x38,
		FourAndAbove = 0x30
	}
}
