// Replacement for the framework's modding Helper, written from its callers.
using System;
using System.Linq;
using System.Reflection;

namespace SeltaVel.Modding.Helper
{
	public static class Helper
	{
		/// <summary>
		/// Makes an instance of the loaded class of that name (short or full) that implements TInterface,
		/// or of TDefault when no such class is loaded.
		/// </summary>
		public static TInterface ConstructModClass<TInterface, TDefault>(string className) where TDefault : TInterface
		{
			if (!string.IsNullOrEmpty(className))
			{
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
						if ((type.Name == className || type.FullName == className) && typeof(TInterface).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
						{
							return (TInterface)Activator.CreateInstance(type);
						}
					}
				}
			}
			return (TInterface)Activator.CreateInstance(typeof(TDefault));
		}
	}
}
