// Replacement for the framework's IComponentContainer, written from its callers.
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Modding.Editors.WindowContent;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A container of one kind of mod definition for one mod folder: it loads them, adds new ones
	/// and finishes them off after loading.
	/// </summary>
	public interface IComponentContainer
	{
		string ModDirectoryWithSlash { get; }

		FlushingRun FlushingRun { get; }

		FlushParallelism CanFlushParallel { get; }

		void Load();

		void AddComponentsFrom(IComponentContainer other);

		IModComponent AddNew();

		void Flush();

		void RunReplacements(IDictionaryOfTypedTypes<IComponentContainer> types, ConfigurationManagerComponentLinker linker);

		void PostLoadInitiate(ConfigurationManagerComponentLinker linker);
	}
}
