// Replacement for the framework's ItemGroupDefinition, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// A group of items that connect to each other, with the names of its 32 connection types.
	/// </summary>
	public class ItemGroupDefinition : ModComponentAbstract
	{
		public string[] ConnectionTypeNames { get; set; } = new string[32];
	}
}
