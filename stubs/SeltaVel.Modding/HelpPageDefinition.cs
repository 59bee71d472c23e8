// Replacement for the framework's HelpPageDefinition, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// A help page a mod adds, found by its component id.
	/// </summary>
	public class HelpPageDefinition : ModComponentAbstract
	{
	}
}
