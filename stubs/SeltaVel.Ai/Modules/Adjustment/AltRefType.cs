// Replacement for the framework's AltRefType, written from its callers.

namespace SeltaVel.Ai.Modules.Adjustment
{
	public enum AltRefType
	{
		DynamicAboveWater,
		Sea,
		LandOverWater,
		PhysicalWorldAboveWater,
		Air,
		ConstantOffsetFromGround,
		ConstantOffsetFromTerrain,
		ConstantOffsetFromWater
	}
}
