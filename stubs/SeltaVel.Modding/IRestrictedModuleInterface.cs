// Replacement for the framework's IRestrictedModuleInterface, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// The restricted face of a construct module: the part of it that mods may use. Active is true
	/// until the module has been cleaned up.
	/// </summary>
	public interface IRestrictedModuleInterface
	{
		bool Active { get; }
	}
}
