// Replacement for the framework's Mirror (reflection helpers), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SeltaVel.Core.CSharp
{
	public static class Mirror
	{
		/// <summary>Creates one instance of every concrete class with a parameterless constructor that implements or derives from T.</summary>
		public static IEnumerable<T> ConstructAllOfInterface<T>()
		{
			List<T> made = new List<T>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type type in types)
				{
					if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || !typeof(T).IsAssignableFrom(type))
					{
						continue;
					}
					if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) == null)
					{
						continue;
					}
					made.Add((T)Activator.CreateInstance(type, true));
				}
			}
			return made;
		}
	}
}
