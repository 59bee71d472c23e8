// Replacement for the framework's V (a release version: major, minor and sub number), written from its callers.
using System;

namespace SeltaVel.Core.ChangeControl
{
	public class V : IEquatable<V>, IComparable<V>
	{
		public int Major { get; }
		public int Minor { get; }
		public int Sub { get; }

		public V(int major, int minor, int sub = 0)
		{
			Major = major;
			Minor = minor;
			Sub = sub;
		}

		public int CompareTo(V other)
		{
			if (ReferenceEquals(other, null))
			{
				return 1;
			}
			int c = Major.CompareTo(other.Major);
			if (c != 0)
			{
				return c;
			}
			c = Minor.CompareTo(other.Minor);
			return c != 0 ? c : Sub.CompareTo(other.Sub);
		}

		public bool Equals(V other)
		{
			return !ReferenceEquals(other, null) && Major == other.Major && Minor == other.Minor && Sub == other.Sub;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as V);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Major, Minor, Sub);
		}

		public static bool operator ==(V a, V b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(V a, V b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return Major + "." + Minor + "." + Sub;
		}
	}
}
