// Replacement for the framework's PlacementIndicatorType, written from its callers.
namespace SeltaVel.Effects.Pools.Placements
{
	/// <summary>
	/// The shape of a build-mode placement indicator.
	/// </summary>
	public enum PlacementIndicatorType
	{
		attachZeroDirections,
		GroupFlatPlainReceive,
		GroupFlatPlainSend,
		GroupFlatProjectSend
	}
}
