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
		// Guids no container has numbered get numbers from here up, clear of the containers' own (0, 1, 2...).
		const int FirstUnclaimed = 1 << 20;
		static int s_Unclaimed;
		static int s_Generation;

		Guid _guid;
		int _runtimeId;
		int _generation = -1;

		[JsonProperty]
		public Guid Guid
		{
			get => _guid;
			set
			{
				_guid = value;
				_generation = -1;
			}
		}

		[JsonProperty]
		public string Name { get; set; } = "";

		/// <summary>
		/// A small number for the guid, the same for every id of that guid: the component's place in the container that
		/// holds it (so that run-time ids index arrays of the container's size), once the container has numbered it.
		/// </summary>
		public int RuntimeId
		{
			get
			{
				if (_generation != s_Generation)
				{
					lock (Sync)
					{
						_runtimeId = RuntimeIdFor(_guid);
						_generation = s_Generation;
					}
				}
				return _runtimeId;
			}
		}

		/// <summary>Gives the guid the number its container gives it (its place among the container's components).</summary>
		internal static void Claim(Guid guid, int runtimeId)
		{
			lock (Sync)
			{
				RuntimeIds[guid] = runtimeId;
				s_Generation++;
			}
		}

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
					id = FirstUnclaimed + s_Unclaimed++;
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
