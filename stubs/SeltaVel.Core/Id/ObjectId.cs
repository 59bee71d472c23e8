// Replacement for the framework's ObjectId (a numeric id that names a faction, force, area or other saved object), written from its callers.
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ObjectId : IEquatable<ObjectId>
	{
		static readonly Random Generator = new Random();
		static readonly object GeneratorLock = new object();

		/// <summary>The number itself; -1 means the id links to nothing.</summary>
		[JsonProperty]
		public int Id { get; set; } = -1;

		/// <summary>An id that links to nothing.</summary>
		public static ObjectId NoLinkage => new ObjectId(-1);

		public static ObjectId AnIdWithNoLinkage => NoLinkage;

		public ObjectId()
		{
		}

		/// <summary>With true (as the server, which hands out ids, does), a fresh random id; with false, an id that links to nothing.</summary>
		public ObjectId(bool isServer)
		{
			if (isServer)
			{
				lock (GeneratorLock)
				{
					Id = Generator.Next(1, int.MaxValue);
				}
			}
		}

		public ObjectId(int id)
		{
			Id = id;
		}

		public bool AppearsValid => Id >= 0;

		public bool HasNoLinkage => Id < 0;

		public ObjectId Copy()
		{
			return new ObjectId(Id);
		}

		public ObjectId DeepCopy()
		{
			return Copy();
		}

		public bool Equals(ObjectId other)
		{
			return !ReferenceEquals(other, null) && other.Id == Id;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObjectId);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public static bool operator ==(ObjectId a, ObjectId b)
		{
			if (ReferenceEquals(a, null))
			{
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}

		public static bool operator !=(ObjectId a, ObjectId b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return Id.ToString();
		}
	}
}
