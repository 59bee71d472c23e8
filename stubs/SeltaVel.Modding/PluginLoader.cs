// Replacement for the framework's PluginLoader, written from its callers.
using System;
using System.Reflection;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Finds the classes item definitions can name. Made when first asked for, it registers every
	/// class of the game's own assembly.
	/// </summary>
	public class PluginLoader
	{
		private static readonly object _lock = new object();
		private static PluginLoader _instance;

		private PluginLoader()
		{
			Type[] types;
			try
			{
				types = typeof(PluginLoader).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				if (type.IsClass && !type.IsNested)
				{
					Classes.Add(type);
				}
			}
		}

		public static PluginLoader Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = new PluginLoader();
					}
					return _instance;
				}
			}
		}

		public PluginClasses Classes { get; } = new PluginClasses();
	}
}
