// Replacement for the framework's LaserBeam, written from its callers.
namespace SeltaVel.Effects.Creators.Lasers
{
	/// <summary>
	/// A plain laser beam whose range is set by its owner.
	/// </summary>
	public class LaserBeam : LaserBeams
	{
	}
}
