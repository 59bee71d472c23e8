/*
 * Empty focus type for RootUiPlanets; it carries no state.
 */
namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
	public class RootSubjectPlanets
	{
	}
}
