// Replacement for the framework's FactionObjectId (an object id within a faction: the faction's id and the object's own), written from its callers.
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
	[JsonObject(MemberSerialization.OptIn)]
	public class FactionObjectId : IEquatable<FactionObjectId>
	{
		[JsonProperty]
		public ObjectId FactionId { get; set; } = new ObjectId(false);

		[JsonProperty]
		public ObjectId ObjectId { get; set; } = new ObjectId(false);

		/// <summary>An id that links to nothing.</summary>
		public static FactionObjectId NoLinkage => new FactionObjectId(-1, -1);

		public FactionObjectId()
		{
		}

		public FactionObjectId(int factionId, int objectId)
		{
			FactionId = new ObjectId(factionId);
			ObjectId = new ObjectId(objectId);
		}

		public FactionObjectId(ObjectId factionId, ObjectId objectId)
		{
			FactionId = factionId;
			ObjectId = objectId;
		}

		public bool AppearsValid => FactionId != null && ObjectId != null && FactionId.AppearsValid && ObjectId.AppearsValid;

		/// <summary>The same object id under another faction.</summary>
		public FactionObjectId ReturnForDifferentFaction(int factionId)
		{
			return new FactionObjectId(new ObjectId(factionId), ObjectId?.Copy());
		}

		public FactionObjectId DeepCopy()
		{
			return new FactionObjectId(FactionId?.Copy(), ObjectId?.Copy());
		}

		public bool Equals(FactionObjectId other)
		{
			return !ReferenceEquals(other, null) && other.FactionId == FactionId && other.ObjectId == ObjectId;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FactionObjectId);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(FactionId?.Id ?? -1, ObjectId?.Id ?? -1);
		}

		public static bool operator ==(FactionObjectId a, FactionObjectId b)
		{
			if (ReferenceEquals(a, null))
			{
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}

		public static bool operator !=(FactionObjectId a, FactionObjectId b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return FactionId + ":" + ObjectId;
		}
	}
}
