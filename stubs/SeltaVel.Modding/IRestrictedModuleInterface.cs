// Replacement for the framework's IRestrictedModuleInterface, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// Marks the restricted face of a construct module: the part of it that mods may use.
	/// </summary>
	public interface IRestrictedModuleInterface
	{
	}
}
