// Replacement for the framework's DictionaryOfTypedTypes (items kept under their type), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	/// <summary>Items of a common base type, kept under a type each (their own type when added without one).</summary>
	public class DictionaryOfTypedTypes<T> : Dictionary<Type, T>, IDictionaryOfTypedTypes<T>
	{
		/// <summary>Keeps the item under its own type, replacing any item of that type.</summary>
		public void Add(T item)
		{
			this[item.GetType()] = item;
		}

		/// <summary>The item kept under the given type, or null.</summary>
		public TSpecific Get<TSpecific>() where TSpecific : class, T
		{
			T item;
			return TryGetValue(typeof(TSpecific), out item) ? item as TSpecific : null;
		}
	}
}
