// Replacement for the framework's AbstractContainer, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Holds the definitions of one kind that a mod folder adds. They are read from the files with
	/// FileExtension under the folder's DirName (or AltDirName) through Newtonsoft.Json, and can be
	/// found again by guid, name, component id or run-time id.
	/// </summary>
	public abstract class AbstractContainer<T> : IComponentContainer where T : class, IModComponent
	{
		private readonly Dictionary<Guid, T> _byGuid = new Dictionary<Guid, T>();
		private readonly Dictionary<int, T> _byRuntimeId = new Dictionary<int, T>();
		private readonly Dictionary<string, T> _byName = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<Guid, T> _replacements = new Dictionary<Guid, T>();

		protected AbstractContainer(string directoryWithTrailingSlash)
		{
			ModDirectoryWithSlash = directoryWithTrailingSlash;
		}

		public List<T> Components { get; } = new List<T>();

		public int ComponentCount
		{
			get { return Components.Count; }
		}

		public string ModDirectoryWithSlash { get; private set; }

		public Content UiContent { get; set; }

		protected abstract string DirName { get; }

		protected virtual string AltDirName { get; } = null;

		protected abstract string FileExtension { get; }

		public virtual FlushingRun FlushingRun
		{
			get { return FlushingRun.Primary; }
		}

		public virtual FlushParallelism CanFlushParallel
		{
			get { return FlushParallelism.NotParallel; }
		}

		public abstract IModComponent AddNew();

		/// <summary>
		/// Names this container in the mod editor, with the tip shown for it.
		/// </summary>
		protected void CreateUiContent(string name, string toolTip)
		{
			UiContent = new Content(name, toolTip);
		}

		public void AddComponent(T component)
		{
			if (component == null)
			{
				return;
			}
			Components.Add(component);
			Index(component);
		}

		public void Load()
		{
			LoadFrom(DirName);
			if (!string.IsNullOrEmpty(AltDirName))
			{
				LoadFrom(AltDirName);
			}
		}

		public void AddComponentsFrom(IComponentContainer other)
		{
			AbstractContainer<T> same = other as AbstractContainer<T>;
			if (same == null || same == this)
			{
				return;
			}
			foreach (T component in same.Components)
			{
				AddComponent(component);
			}
		}

		public virtual void Flush()
		{
			foreach (T component in Components)
			{
				component.Flush();
			}
			Reindex();
		}

		public virtual void RunReplacements(IDictionaryOfTypedTypes<IComponentContainer> types, ConfigurationManagerComponentLinker linker)
		{
		}

		/// <summary>
		/// Extra editor controls for this container in the mod editor; none by default.
		/// </summary>
		public virtual void OnGuiExtra(IModification selectedMod)
		{
		}

		public void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
		{
			foreach (T component in Components)
			{
				component.PostLoadInitiate(linker);
			}
		}

		public T Find(Guid guid)
		{
			bool found;
			return Find(guid, out found);
		}

		public T Find(Guid guid, out bool found)
		{
			T component;
			if (!_replacements.TryGetValue(guid, out component) && !_byGuid.TryGetValue(guid, out component))
			{
				component = Components.Find(c => c.ComponentId != null && c.ComponentId.Guid == guid);
			}
			found = component != null;
			return component;
		}

		public T Find(string name, out bool found)
		{
			T component = null;
			if (name != null && !_byName.TryGetValue(name, out component))
			{
				component = Components.Find(c => c.ComponentId != null && string.Equals(c.ComponentId.Name, name, StringComparison.OrdinalIgnoreCase));
			}
			found = component != null;
			return component;
		}

		public T Find(ComponentId id, out bool found)
		{
			if (id == null)
			{
				found = false;
				return null;
			}
			return Find(id.Guid, out found);
		}

		public T Find(ReferenceToComponentId reference, out bool found)
		{
			return Find(reference == null ? null : reference.Reference, out found);
		}

		public bool Find<TDefinition>(Guid guid, out TDefinition definition) where TDefinition : class
		{
			bool found;
			definition = Find(guid, out found) as TDefinition;
			return definition != null;
		}

		public bool Find<TDefinition>(ComponentId id, out TDefinition definition) where TDefinition : class
		{
			bool found;
			definition = Find(id, out found) as TDefinition;
			return definition != null;
		}

		public bool Find<TDefinition>(ReferenceToComponentId reference, out TDefinition definition) where TDefinition : class
		{
			bool found;
			definition = Find(reference, out found) as TDefinition;
			return definition != null;
		}

		public T FindUsingTheRuntimeId(int runtimeId)
		{
			bool found;
			return FindUsingTheRuntimeId(runtimeId, out found);
		}

		public T FindUsingTheRuntimeId(int runtimeId, out bool found)
		{
			T component;
			if (!_byRuntimeId.TryGetValue(runtimeId, out component))
			{
				component = Components.Find(c => c.ComponentId != null && c.ComponentId.RuntimeId == runtimeId);
			}
			found = component != null;
			return component;
		}

		public int FindTheRuntimeId(Guid guid, out bool found)
		{
			T component = Find(guid, out found);
			return found ? component.ComponentId.RuntimeId : -1;
		}

		public int FindTheRuntimeIdOrMinus1(Guid guid)
		{
			bool found;
			return FindTheRuntimeId(guid, out found);
		}

		/// <summary>
		/// From now on the component of guidToReplace is found as the one of guidToReplaceWith. Gives
		/// back the replaced component, or null when either guid is not held here.
		/// </summary>
		public T Replace(ConfigurationManagerComponentLinker linker, Guid guidToReplace, Guid guidToReplaceWith)
		{
			bool found;
			T replaced = Find(guidToReplace, out found);
			T replacement = Find(guidToReplaceWith, out found);
			if (replaced == null || replacement == null || replaced == replacement)
			{
				return null;
			}
			_replacements[guidToReplace] = replacement;
			return replaced;
		}

		private void LoadFrom(string dirName)
		{
			if (string.IsNullOrEmpty(ModDirectoryWithSlash))
			{
				return;
			}
			string folder = Path.Combine(ModDirectoryWithSlash, dirName);
			if (!Directory.Exists(folder))
			{
				return;
			}
			string[] files = Directory.GetFiles(folder, "*" + FileExtension, SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				T component = JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
				if (component == null)
				{
					continue;
				}
				component.ModDirectoryWithSlash = ModDirectoryWithSlash;
				AddComponent(component);
			}
		}

		private void Reindex()
		{
			_byGuid.Clear();
			_byRuntimeId.Clear();
			_byName.Clear();
			for (int i = 0; i < Components.Count; i++)
			{
				// Run-time ids are the components' places in the container, so arrays of its size can be indexed by them.
				if (Components[i].ComponentId != null)
				{
					ComponentId.Claim(Components[i].ComponentId.Guid, i);
				}
				Index(Components[i]);
			}
		}

		private void Index(T component)
		{
			ComponentId id = component.ComponentId;
			if (id == null)
			{
				return;
			}
			_byGuid[id.Guid] = component;
			_byRuntimeId[id.RuntimeId] = component;
			if (!string.IsNullOrEmpty(id.Name))
			{
				_byName[id.Name] = component;
			}
		}
	}
}
