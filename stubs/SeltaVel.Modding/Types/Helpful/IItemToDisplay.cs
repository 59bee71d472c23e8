// Replacement for the framework's IItemToDisplay, written from its callers.
namespace SeltaVel.Modding.Types.Helpful
{
	/// <summary>
	/// Marks a definition that the item viewer can show.
	/// </summary>
	public interface IItemToDisplay
	{
	}
}
