// Replacement for the framework's AvailablePresets, written from its callers.
using System;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The presets a responding module offers in its interface.
	/// </summary>
	[Flags]
	public enum AvailablePresets
	{
		None = 0,
		Standard = 1,
		ScaleFrom0_25 = 2,
		CosOfAngleFromStart = 4,
		PropulsionPower = 8
	}
}
