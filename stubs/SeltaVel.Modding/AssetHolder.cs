// Replacement for the framework's AssetHolder, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.BuildGuides;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Everything the loaded mods add, together: one container of each kind holding the definitions
	/// of every mod, so that what was added can be found again by its id. Configured.i and
	/// AssetHolder.i are the holder in use.
	/// </summary>
	public class AssetHolder
	{
		private readonly ComponentContainerSet _containers = new ComponentContainerSet();

		public AssetHolder()
		{
			Modification.AddAssetContainers(_containers, null);
			ModdingEvents.RaiseAddYourModules(_containers, null);
		}

		public static AssetHolder i
		{
			get { return Configured.i; }
		}

		public IEnumerable<IComponentContainer> Containers
		{
			get { return _containers.Values; }
		}

		public IDictionaryOfTypedTypes<IComponentContainer> ContainerSet
		{
			get { return _containers; }
		}

		public DefinitionContainer<MaterialDefinition> Materials
		{
			get { return Get<DefinitionContainer<MaterialDefinition>>(); }
		}

		public DefinitionContainer<ObjectDefinition> Objects
		{
			get { return Get<DefinitionContainer<ObjectDefinition>>(); }
		}

		public DefinitionContainer<MeshDefinition> Meshes
		{
			get { return Get<DefinitionContainer<MeshDefinition>>(); }
		}

		public DefinitionContainer<AudioClipDefinition> AudioClips
		{
			get { return Get<DefinitionContainer<AudioClipDefinition>>(); }
		}

		public AudioCollectionContainer AudioCollections
		{
			get { return Get<AudioCollectionContainer>(); }
		}

		public DefinitionContainer<HelpPageDefinition> HelpPages
		{
			get { return Get<DefinitionContainer<HelpPageDefinition>>(); }
		}

		public DefinitionContainer<ItemGroupDefinition> ItemGroups
		{
			get { return Get<DefinitionContainer<ItemGroupDefinition>>(); }
		}

		public DefinitionContainer<AssetBundleDefinition> AssetBundles
		{
			get { return Get<DefinitionContainer<AssetBundleDefinition>>(); }
		}

		public DefinitionContainer<TextureDefinition> Textures
		{
			get { return Get<DefinitionContainer<TextureDefinition>>(); }
		}

		public BuildGuideContainer BuildGuides
		{
			get { return Get<BuildGuideContainer>(); }
		}

		public UiElementRegistry UiElements { get; } = new UiElementRegistry();

		public T Get<T>() where T : class, IComponentContainer
		{
			return _containers.Get<T>();
		}

		/// <summary>
		/// Adds what a loaded mod holds to the containers of the same kind here.
		/// </summary>
		public void Add(Modification modification)
		{
			foreach (IComponentContainer container in modification.Containers)
			{
				foreach (IComponentContainer ours in _containers.Values)
				{
					if (ours.GetType() == container.GetType())
					{
						ours.AddComponentsFrom(container);
					}
				}
			}
		}
	}
}
