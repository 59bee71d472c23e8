// Replacement for the framework's ComponentId (names a moddable component: its guid, its name and a small number given at run time), written from its callers.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ComponentId
	{
		static readonly Dictionary<Guid, int> RuntimeIds = new Dictionary<Guid, int>();
		static readonly object Sync = new object();

		Guid _guid;

		[JsonProperty]
		public Guid Guid
		{
			get => _guid;
			set
			{
				_guid = value;
				RuntimeId = RuntimeIdFor(value);
			}
		}

		[JsonProperty]
		public string Name { get; set; } = "";

		/// <summary>A small number for the guid, the same for the same guid for as long as the game runs.</summary>
		public int RuntimeId { get; private set; }

		public ComponentId()
		{
			Guid = Guid.Empty;
		}

		public ComponentId(Guid guid, string name)
		{
			Guid = guid;
			Name = name;
		}

		public bool IsValid => Guid != Guid.Empty;

		static int RuntimeIdFor(Guid guid)
		{
			lock (Sync)
			{
				if (!RuntimeIds.TryGetValue(guid, out int id))
				{
					id = RuntimeIds.Count;
					RuntimeIds[guid] = id;
				}
				return id;
			}
		}

		public override string ToString()
		{
			return Name + " (" + Guid + ")";
		}
	}
}
