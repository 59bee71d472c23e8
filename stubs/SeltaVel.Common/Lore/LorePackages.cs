// Replacement for the framework's set of lore labels of a construct, written from the callers of ILoreRestricted.Lore.
using System.Collections.Generic;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// The lore labels of a construct.
	/// </summary>
	public class LorePackages
	{
		public List<Lore> Packages { get; } = new List<Lore>();

		public T NewPackage<T>(T package) where T : Lore
		{
			Packages.Add(package);
			return package;
		}

		public bool Remove(Lore package)
		{
			return Packages.Remove(package);
		}

		public void RemoveAllPackages()
		{
			Packages.Clear();
		}
	}
}
