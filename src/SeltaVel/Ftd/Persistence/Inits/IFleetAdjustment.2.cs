/*
 * One operation adjusting a force with a blueprint positioning.
 */
namespace SeltaVel.Ftd.Persistence.Inits
{
	public interface IFleetAdjustment
	{
		void Run(Force force, IBlueprintPositioning positioning);
	}
}
