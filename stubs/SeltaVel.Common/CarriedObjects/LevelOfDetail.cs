// Replacement for the framework's LevelOfDetail, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// How much detail an object is drawn with, from the most (first) to the least.
	/// </summary>
	public enum LevelOfDetail
	{
		High,
		Standard,
		Low,
		Outer,
		high,
		medium,
		Medium,
		Locked,
		AllyConstructLow,
		SuperHigh,
		LowDetail,
		HIGH_LOD_5,
		Renderers,
		Pluto,
		OnlyInScaled,
		Mobile,
		Minimum,
		Mid,
		MediumQuality,
		Maximum,
		MaterialsReady,
		Live,
		Light7,
		HighRestricted,
		HighPlusOnly,
		HighClose,
		Helpers,
		Half,
		FullLocalImportance,
		FULL,
		FMinus,
		EXPLETIVE,
		DecorativeAndNonDecorative,
		Dead,
		BasicGeometry,
		All,
		Advanced,
		ALWAYS
	}
}
