/*
 * Three lookup states; Unchecked is 0, so unassigned fields start there.
 */
namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	public enum FactionDesignFileFoundState
	{
		Unchecked,
		Found,
		NotFound
	}
}
