using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A list of like data packages kept together, such as the decorations of a vehicle or the
	/// buttons of a controller. Subclasses say how a package of a given id is made and what id a
	/// package has.
	/// </summary>
	public abstract class PackageManager<T> : PrototypeSystem where T : class
	{
		public List<T> Packages { get; } = new List<T>();

		/// <summary>
		/// The unique id the next package made here will get.
		/// </summary>
		public uint NextId { get; private set; }

		/// <summary>
		/// Called when changes from other players have been taken in.
		/// </summary>
		public Action OnMultiplayerChangesSynched;

		/// <summary>
		/// Called when another player's change has removed a package.
		/// </summary>
		public Action<T> OnMultiplayerSynchHasRemovedAPackage;

		protected PackageManager(uint uniqueId, uint startingId = 0u) : base(uniqueId)
		{
			NextId = startingId;
		}

		protected abstract T MakeSystem(Guid id);

		protected abstract Guid GetIdOfSystem(T system);

		public TP NewPackage<TP>(TP package) where TP : T
		{
			Packages.Add(package);
			NextId++;
			return package;
		}

		/// <summary>
		/// Makes a package for the given id and adds it.
		/// </summary>
		public T NewPackage(Guid id)
		{
			return NewPackage(MakeSystem(id));
		}

		public bool RemovePackage(T package)
		{
			return Packages.Remove(package);
		}

		public T FindPackage(Guid id)
		{
			foreach (T package in Packages)
			{
				if (GetIdOfSystem(package) == id)
				{
					return package;
				}
			}
			return null;
		}

		public void Clear()
		{
			Packages.Clear();
		}
	}
}
