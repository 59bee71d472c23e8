// Replacement for the framework's IModComponent, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.Modding
{
	/// <summary>
	/// One definition a mod adds (an item, a tab, a sign...): found again by its component id.
	/// </summary>
	public interface IModComponent
	{
		ComponentId ComponentId { get; set; }

		string ModDirectoryWithSlash { get; set; }

		void Flush();

		void PostLoadInitiate(ConfigurationManagerComponentLinker linker);
	}
}
