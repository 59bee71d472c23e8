/*
 * Reports whether publishing is locked, through one read-only flag.
 */
namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets
{
	public interface ILocked
	{
		bool PublishingLocked { get; }
	}
}
