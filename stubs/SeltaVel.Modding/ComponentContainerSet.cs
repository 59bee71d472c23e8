// Replacement for the framework's set of a mod's containers, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Collections;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The containers of one mod folder (or of all mods together), one of each type, found by type
	/// and listed in the order they were added.
	/// </summary>
	public class ComponentContainerSet : IDictionaryOfTypedTypes<IComponentContainer>
	{
		private readonly Dictionary<Type, IComponentContainer> _byType = new Dictionary<Type, IComponentContainer>();
		private readonly List<IComponentContainer> _inOrder = new List<IComponentContainer>();

		public IEnumerable<IComponentContainer> Values
		{
			get { return _inOrder; }
		}

		public void Add(IComponentContainer item)
		{
			if (item == null)
			{
				return;
			}
			IComponentContainer existing;
			if (_byType.TryGetValue(item.GetType(), out existing))
			{
				_inOrder.Remove(existing);
			}
			_byType[item.GetType()] = item;
			_inOrder.Add(item);
		}

		public TSpecific Get<TSpecific>() where TSpecific : class, IComponentContainer
		{
			IComponentContainer item;
			if (_byType.TryGetValue(typeof(TSpecific), out item))
			{
				return (TSpecific)item;
			}
			foreach (IComponentContainer container in _inOrder)
			{
				TSpecific specific = container as TSpecific;
				if (specific != null)
				{
					return specific;
				}
			}
			return null;
		}
	}
}
