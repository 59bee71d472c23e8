// Replacement for the framework's IFullModuleInterface, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// Marks the full face of a construct module: everything the game itself may use.
	/// </summary>
	public interface IFullModuleInterface
	{
	}
}
