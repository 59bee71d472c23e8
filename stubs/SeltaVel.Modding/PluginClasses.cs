// Replacement for the framework's register of plugin classes, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The classes that item definitions can name, by class name: every type, and apart the block
	/// classes (those that derive from the game's Block). The first class of a name is kept.
	/// </summary>
	public class PluginClasses
	{
		public Dictionary<string, Type> AllTypes { get; } = new Dictionary<string, Type>(StringComparer.Ordinal);

		public Dictionary<string, Type> Blocks { get; } = new Dictionary<string, Type>(StringComparer.Ordinal);

		public void Add(Type type)
		{
			AddUnder(AllTypes, type);
			if (IsBlock(type))
			{
				AddUnder(Blocks, type);
			}
		}

		private static void AddUnder(Dictionary<string, Type> types, Type type)
		{
			if (!types.ContainsKey(type.Name))
			{
				types.Add(type.Name, type);
			}
		}

		private static bool IsBlock(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.Name == "Block" && string.IsNullOrEmpty(t.Namespace))
				{
					return true;
				}
			}
			return false;
		}
	}
}
