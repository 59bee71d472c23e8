// Replacement for the framework's V (a release version: major, minor and sub number), written from its callers.
using System;

namespace SeltaVel.Core.ChangeControl
{
	public class V : IEquatable<V>, IComparable<V>
	{
		public int Major { get; }
		public int Minor { get; }
		public int Sub { get; }

		public int Build { get; }

		public V(int major, int minor, int sub = 0, int build = 0)
		{
			Major = major;
			Minor = minor;
			Sub = sub;
			Build = build;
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
			if (c != 0)
			{
				return c;
			}
			c = Sub.CompareTo(other.Sub);
			return c != 0 ? c : Build.CompareTo(other.Build);
		}

		public bool Equals(V other)
		{
			return !ReferenceEquals(other, null) && Major == other.Major && Minor == other.Minor && Sub == other.Sub && Build == other.Build;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as V);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Major, Minor, Sub, Build);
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
			return Build == 0 ? Major + "." + Minor + "." + Sub : Major + "." + Minor + "." + Sub + "." + Build;
		}
	}
}
