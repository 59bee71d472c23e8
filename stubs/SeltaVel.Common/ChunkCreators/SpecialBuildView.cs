// Replacement for the framework's SpecialBuildView, written from its callers.

namespace SeltaVel.Common.ChunkCreators
{
	public enum SpecialBuildView
	{
		StandardView,
		None,
		StaticAerodynamics,
		StaticWithFlags,
		StaticWithClothFlags,
		Water,
		WaterWithClothFlags,
		WetBody,
		WetBodyWithClothFlags,
		Mass,
		Drag,
		Cost,
		NoStruct,
		ImportantBlocks,
		Surface,
		Mimic,
		NoBase,
		Unarmoured,
		Armoured,
		Disconnected,
		Mimics,
		BlockDensity,
		ForwardsDrag,
		BuildCostDensity,
		UselessForStructure,
		OnlyConnectionRulePoints,
		WithMimics,
		ShowDecoration
	}
}
