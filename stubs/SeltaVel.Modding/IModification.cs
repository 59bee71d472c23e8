// Replacement for the framework's IModification, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// One loaded mod: its folder and the containers of everything it adds.
	/// </summary>
	public interface IModification
	{
		string DirectoryWithTrailingSlash { get; }

		T Get<T>() where T : class, IComponentContainer;
	}
}
