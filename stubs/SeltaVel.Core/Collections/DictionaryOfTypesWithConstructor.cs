// Replacement for the framework's DictionaryOfTypesWithConstructor (one object of each type, made on first asking from an argument), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public class DictionaryOfTypesWithConstructor<TArgument>
	{
		readonly Dictionary<Type, object> _items = new Dictionary<Type, object>();

		/// <summary>The object kept under its type, or null when none has been made.</summary>
		public T Get<T>() where T : class
		{
			lock (_items)
			{
				object item;
				return _items.TryGetValue(typeof(T), out item) ? (T)item : null;
			}
		}

		/// <summary>The object kept under its type, made from the argument by the constructor and kept when there is none yet.</summary>
		public T GetOrConstruct<T>(TArgument argument, Func<TArgument, T> constructor) where T : class
		{
			lock (_items)
			{
				object item;
				if (!_items.TryGetValue(typeof(T), out item))
				{
					item = constructor(argument);
					_items[typeof(T)] = item;
				}
				return (T)item;
			}
		}
	}
}
