/*
 * Empty focus type for RootUiMods; it carries no state.
 */
namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
	public class RootSubjectMods
	{
	}
}
