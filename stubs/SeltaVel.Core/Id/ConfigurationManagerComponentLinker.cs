// Replacement for the framework's ConfigurationManagerComponentLinker (joins saved component references to the loaded components of the same guid), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Id
{
	public class ConfigurationManagerComponentLinker
	{
		readonly Dictionary<Guid, ComponentId> _components = new Dictionary<Guid, ComponentId>();
		readonly List<ReferenceToComponentId> _references = new List<ReferenceToComponentId>();

		public void AddComponent(ComponentId component)
		{
			_components[component.Guid] = component;
		}

		public bool TryGetComponent(Guid guid, out ComponentId component)
		{
			return _components.TryGetValue(guid, out component);
		}

		public void AddReferenceToComponent(ReferenceToComponentId reference)
		{
			if (reference != null)
			{
				_references.Add(reference);
			}
		}

		/// <summary>Points every reference gathered at the component of its guid, found here or else in the given linker.</summary>
		public void CreateNewGuidsAndLinkAll(ConfigurationManagerComponentLinker master)
		{
			foreach (ReferenceToComponentId reference in _references)
			{
				if (!reference.IsValidReference)
				{
					continue;
				}
				Guid guid = reference.Reference.Guid;
				if (_components.TryGetValue(guid, out ComponentId found) || (master != null && master.TryGetComponent(guid, out found)))
				{
					reference.Reference = found;
				}
			}
			_references.Clear();
		}
	}
}
