// Replacement for the framework's PairOfObjectIds (two object ids taken together, such as the two factions of a relationship), written from its callers.
using System;

namespace SeltaVel.Core.Id
{
	public struct PairOfObjectIds : IEquatable<PairOfObjectIds>
	{
		public ObjectId One;

		public ObjectId Two;

		public PairOfObjectIds(ObjectId one, ObjectId two)
		{
			One = one;
			Two = two;
		}

		/// <summary>A pair that links to nothing.</summary>
		public static PairOfObjectIds NoLinkage => new PairOfObjectIds(ObjectId.NoLinkage, ObjectId.NoLinkage);

		/// <summary>True when both ids are there and link to something.</summary>
		public bool ValidIds => One != null && Two != null && One.AppearsValid && Two.AppearsValid;

		/// <summary>True when this is the pair of these two ids, in this order.</summary>
		public bool Compare(ObjectId one, ObjectId two)
		{
			return One == one && Two == two;
		}

		public bool Equals(PairOfObjectIds other)
		{
			return Compare(other.One, other.Two);
		}

		public override bool Equals(object obj)
		{
			return obj is PairOfObjectIds && Equals((PairOfObjectIds)obj);
		}

		public override int GetHashCode()
		{
			return ((One == null ? 0 : One.GetHashCode()) * 397) ^ (Two == null ? 0 : Two.GetHashCode());
		}

		public static bool operator ==(PairOfObjectIds a, PairOfObjectIds b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(PairOfObjectIds a, PairOfObjectIds b)
		{
			return !a.Equals(b);
		}
	}
}
