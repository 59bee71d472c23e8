// Replacement for the framework's register of HUD element looks, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The looks of HUD elements the mods add, found again by their guid.
	/// </summary>
	public class UiElementRegistry
	{
		private readonly Dictionary<Guid, UiElementDefinition> _elements = new Dictionary<Guid, UiElementDefinition>();

		public void Add(UiElementDefinition element)
		{
			if (element == null)
			{
				return;
			}
			lock (_elements)
			{
				_elements[element.Id] = element;
			}
		}

		public bool Find(Guid guid, out UiElementDefinition element)
		{
			lock (_elements)
			{
				return _elements.TryGetValue(guid, out element);
			}
		}

		public bool Find(ReferenceToComponentId reference, out UiElementDefinition element)
		{
			if (reference == null || reference.Reference == null)
			{
				element = null;
				return false;
			}
			return Find(reference.Reference.Guid, out element);
		}

		public bool Find<TElement>(Guid guid, out TElement element) where TElement : class
		{
			UiElementDefinition found;
			Find(guid, out found);
			element = found as TElement;
			return element != null;
		}
	}
}
