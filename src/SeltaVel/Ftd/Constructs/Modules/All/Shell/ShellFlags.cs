/*
 * Bit flags for six sides; for example Left with Top gives 33.
 */
using System;

namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	[Flags]
	public enum ShellFlags
	{
		None = 0,
		Left = 1,
		Right = 2,
		Back = 4,
		Front = 8,
		Bottom = 16,
		Top = 0x20,
	}
}
