// Replacement for the framework's PropulsionBlockType, written from its callers.

namespace SeltaVel.Common.Controls.Thrusters
{
	public enum PropulsionBlockType
	{
		Air,
		Water,
		Jet,
		Wheel,
		Propeller,
		Ground,
		Rudders,
		RcsIon,
		Mechanical,
		Steam
	}
}
