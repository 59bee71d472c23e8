using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A list of like data packages kept together, such as the decorations of a vehicle or the
	/// buttons of a controller, saved and loaded with its own variables. Subclasses say how a
	/// package of a given id is made and what id a package has.
	/// </summary>
	public abstract class PackageManager<T> : PrototypeSystem where T : class
	{
		public List<T> Packages { get; } = new List<T>();

		/// <summary>
		/// The unique id the next package made here will get.
		/// </summary>
		public uint NextId { get; private set; }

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

		/// <summary>
		/// Called for each package that a load from another player is about to remove.
		/// </summary>
		public virtual void OnPackageToBeRemovedByMultiplayerSynch(T system)
		{
		}

		public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
		{
			base.Save(s, criteria);
			List<SavedPackage> saved = new List<SavedPackage>();
			foreach (T package in Packages)
			{
				PrototypeSystem system = package as PrototypeSystem;
				saved.Add(new SavedPackage
				{
					Id = GetIdOfSystem(package),
					Values = system != null ? system.ToJsonValues() : new Dictionary<string, string>()
				});
			}
			s.Write(KeyOf(nameof(Packages)), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(saved)));
		}

		/// <summary>
		/// Reads back the packages: those already here are filled in order, missing ones are made,
		/// and any left over are removed.
		/// </summary>
		public override bool Load(SuperSaverBytesWithId s, SaveCriteria criteria, Version version = null)
		{
			bool allRead = base.Load(s, criteria, version);
			byte[] bytes;
			if (!s.TryRead(KeyOf(nameof(Packages)), out bytes))
			{
				return allRead;
			}
			List<SavedPackage> saved;
			try
			{
				saved = JsonConvert.DeserializeObject<List<SavedPackage>>(Encoding.UTF8.GetString(bytes));
			}
			catch (Exception)
			{
				return false;
			}
			for (int i = 0; i < saved.Count; i++)
			{
				T package = i < Packages.Count ? Packages[i] : NewPackage(saved[i].Id);
				PrototypeSystem system = package as PrototypeSystem;
				if (system != null && saved[i].Values != null)
				{
					system.FromJsonValues(saved[i].Values);
				}
			}
			while (Packages.Count > saved.Count)
			{
				T extra = Packages[Packages.Count - 1];
				if (criteria == SaveCriteria.multiplayer)
				{
					OnPackageToBeRemovedByMultiplayerSynch(extra);
				}
				Packages.RemoveAt(Packages.Count - 1);
			}
			return allRead;
		}

		public class SavedPackage
		{
			public Guid Id;

			public Dictionary<string, string> Values;
		}
	}
}
