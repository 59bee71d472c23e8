// Replacement for the framework's PlacementIndicatorColor, written from its callers.
namespace SeltaVel.Effects.Pools.Placements
{
	/// <summary>
	/// The colour of a build-mode placement indicator.
	/// </summary>
	public enum PlacementIndicatorColor
	{
		blue,
		gray
	}
}
