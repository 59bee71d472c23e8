// Replacement for the framework's ModuleCreator, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// Creates, for a new construct (on a server or a client alike), one of each module class that is marked with the ConstructModule
	/// attribute and built on the construct's module base, and adds it under the two interfaces the
	/// attribute names.
	/// </summary>
	public static class ModuleCreator
	{
		private class ModuleType
		{
			public Type Type;
			public Type FullInterface;
			public Type RestrictedInterface;
		}

		private static readonly Dictionary<Type, List<ModuleType>> _cache = new Dictionary<Type, List<ModuleType>>();

		public static void AddAllModules<TConstruct, TBlock, TBlockPart>(AllConstructExtraTypes<TConstruct, TBlock, TBlockPart> dictionary, TConstruct construct, bool isServer)
		{
			AddModules(typeof(AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>), dictionary, construct);
		}

		public static void AddMainModules<TConstruct, TBlock, TBlockPart>(MainConstructExtraTypes<TConstruct, TBlock, TBlockPart> dictionary, TConstruct construct, bool isServer)
		{
			AddModules(typeof(AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>), dictionary, construct);
		}

		private static void AddModules(Type moduleBase, ConstructModuleDictionary dictionary, object construct)
		{
			foreach (ModuleType moduleType in GetModuleTypes(moduleBase))
			{
				ConstructorInfo constructor = moduleType.Type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(construct));
				if (constructor == null)
				{
					continue;
				}
				object module = constructor.Invoke(new object[] { construct });
				dictionary.AddModule(module, moduleType.FullInterface, moduleType.RestrictedInterface);
			}
		}

		private static List<ModuleType> GetModuleTypes(Type moduleBase)
		{
			lock (_cache)
			{
				List<ModuleType> list;
				if (_cache.TryGetValue(moduleBase, out list))
				{
					return list;
				}
				list = new List<ModuleType>();
				Type[] types;
				try
				{
					types = moduleBase.Assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type type in types.OrderBy(t => t.FullName, StringComparer.Ordinal))
				{
					if (type.IsAbstract || !moduleBase.IsAssignableFrom(type))
					{
						continue;
					}
					CustomAttributeData attribute = type.GetCustomAttributesData().FirstOrDefault(a => a.AttributeType.Name == "ConstructModuleAttribute");
					if (attribute == null || attribute.ConstructorArguments.Count < 2)
					{
						continue;
					}
					list.Add(new ModuleType
					{
						Type = type,
						FullInterface = attribute.ConstructorArguments[0].Value as Type,
						RestrictedInterface = attribute.ConstructorArguments[1].Value as Type
					});
				}
				_cache[moduleBase] = list;
				return list;
			}
		}
	}
}
