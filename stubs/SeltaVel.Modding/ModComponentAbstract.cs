// Replacement for the framework's ModComponentAbstract, written from its callers.
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using SeltaVel.Core.Id;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding.Helper;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The base of every mod definition: its component id (a new guid for a new definition), the
	/// mod folder it came from and its description. Definitions are saved and copied through
	/// Newtonsoft.Json.
	/// </summary>
	public abstract class ModComponentAbstract : IModComponent
	{
		public ComponentId ComponentId { get; set; } = new ComponentId(Guid.NewGuid(), "");

		[JsonIgnore]
		public string ModDirectoryWithSlash { get; set; }

		/// <summary>
		/// The folder the definition's asset files (meshes, textures, prefabs) are read from: the
		/// folder of the mod it came from.
		/// </summary>
		[JsonIgnore]
		public string AssetsFolderWithSlash
		{
			get { return ModDirectoryWithSlash; }
		}

		public LocalStringScraped Description { get; set; } = new LocalStringScraped("");

		public virtual void GuiEditor()
		{
		}

		public virtual void GuiAfterwardsOutOfBox()
		{
		}

		public virtual void Flush()
		{
		}

		public virtual void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
		{
			if (linker != null && ComponentId != null)
			{
				linker.AddComponent(ComponentId);
			}
		}

		public virtual void TagUsedFiles(AssetDeleter deleter)
		{
		}

		public virtual T DeepCopy<T>() where T : class
		{
			string json = JsonConvert.SerializeObject(this, GetType(), new JsonSerializerSettings());
			T copy = JsonConvert.DeserializeObject(json, GetType()) as T;
			ModComponentAbstract component = copy as ModComponentAbstract;
			if (component != null)
			{
				component.ModDirectoryWithSlash = ModDirectoryWithSlash;
			}
			return copy;
		}

		protected virtual void CalledOnDeserialise()
		{
		}

		[OnDeserialized]
		private void OnDeserialisedByJson(StreamingContext context)
		{
			CalledOnDeserialise();
		}

		public override string ToString()
		{
			return ComponentId == null ? base.ToString() : ComponentId.ToString();
		}
	}
}
