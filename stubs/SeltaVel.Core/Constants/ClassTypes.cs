// Replacement for the framework's ClassTypes (every type of the game by name), written from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Core.Constants
{
	public class ClassTypes
	{
		Dictionary<string, Type> _all;

		/// <summary>Every type in the loaded assemblies by full name (and by plain name where that is unique).</summary>
		public Dictionary<string, Type> AllTypes
		{
			get
			{
				if (_all == null)
				{
					Dictionary<string, Type> all = new Dictionary<string, Type>();
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						Type[] types;
						try
						{
							types = assembly.GetTypes();
						}
						catch (ReflectionTypeLoadException e)
						{
							types = e.Types;
						}
						foreach (Type type in types)
						{
							if (type == null)
							{
								continue;
							}
							all[type.FullName ?? type.Name] = type;
							if (!all.ContainsKey(type.Name))
							{
								all[type.Name] = type;
							}
						}
					}
					_all = all;
				}
				return _all;
			}
		}
	}
}
