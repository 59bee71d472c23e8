// Replacement for the framework's Modification, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.BuildGuides;

namespace SeltaVel.Modding
{
	/// <summary>
	/// One mod folder and the containers of everything it adds: the asset definitions every mod can
	/// hold, and the containers the game adds through ModdingEvents.AddYourModules.
	/// </summary>
	public class Modification : IModification
	{
		private readonly ComponentContainerSet _containers = new ComponentContainerSet();

		public Modification(string directoryWithTrailingSlash)
		{
			DirectoryWithTrailingSlash = directoryWithTrailingSlash;
			AddAssetContainers(_containers, directoryWithTrailingSlash);
			ModdingEvents.RaiseAddYourModules(_containers, directoryWithTrailingSlash);
		}

		public string DirectoryWithTrailingSlash { get; private set; }

		public IEnumerable<IComponentContainer> Containers
		{
			get { return _containers.Values; }
		}

		public T Get<T>() where T : class, IComponentContainer
		{
			return _containers.Get<T>();
		}

		public void Load()
		{
			foreach (IComponentContainer container in _containers.Values)
			{
				container.Load();
			}
		}

		/// <summary>
		/// Adds the containers of the asset definitions that every mod folder can hold.
		/// </summary>
		public static void AddAssetContainers(IDictionaryOfTypedTypes<IComponentContainer> containers, string directoryWithTrailingSlash)
		{
			DefinitionContainer<AudioClipDefinition> audioClips = new DefinitionContainer<AudioClipDefinition>(directoryWithTrailingSlash, "Audio", ".audioclip");
			containers.Add(new DefinitionContainer<MaterialDefinition>(directoryWithTrailingSlash, "Materials", ".material"));
			containers.Add(new DefinitionContainer<ObjectDefinition>(directoryWithTrailingSlash, "Objects", ".object"));
			containers.Add(new DefinitionContainer<MeshDefinition>(directoryWithTrailingSlash, "Meshes", ".mesh"));
			containers.Add(audioClips);
			containers.Add(new AudioCollectionContainer(directoryWithTrailingSlash, audioClips));
			containers.Add(new DefinitionContainer<HelpPageDefinition>(directoryWithTrailingSlash, "Help Pages", ".helppage"));
			containers.Add(new DefinitionContainer<ItemGroupDefinition>(directoryWithTrailingSlash, "Item Groups", ".itemgroup"));
			containers.Add(new DefinitionContainer<AssetBundleDefinition>(directoryWithTrailingSlash, "Asset Bundles", ".assetbundle"));
			containers.Add(new DefinitionContainer<TextureDefinition>(directoryWithTrailingSlash, "Textures", ".texture"));
			containers.Add(new BuildGuideContainer(directoryWithTrailingSlash));
		}
	}
}
