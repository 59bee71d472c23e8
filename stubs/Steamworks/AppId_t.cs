// Stand-in for Steamworks.NET's AppId_t, written from its callers: Steam is not running here.
using System;

namespace Steamworks
{
	/// <summary>
	/// A Steam handle or id: a number compared by value. Invalid is the value no call ever gives.
	/// </summary>
	[Serializable]
	public struct AppId_t : IEquatable<AppId_t>, IComparable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0x0);

		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}

		public override string ToString()
		{
			return m_AppId.ToString();
		}

		public override bool Equals(object other)
		{
			return other is AppId_t && this == (AppId_t)other;
		}

		public override int GetHashCode()
		{
			return m_AppId.GetHashCode();
		}

		public static bool operator ==(AppId_t x, AppId_t y)
		{
			return x.m_AppId == y.m_AppId;
		}

		public static bool operator !=(AppId_t x, AppId_t y)
		{
			return !(x == y);
		}

		public static explicit operator AppId_t(uint value)
		{
			return new AppId_t(value);
		}

		public static explicit operator uint(AppId_t that)
		{
			return that.m_AppId;
		}

		public bool Equals(AppId_t other)
		{
			return m_AppId == other.m_AppId;
		}

		public int CompareTo(AppId_t other)
		{
			return m_AppId.CompareTo(other.m_AppId);
		}
	}
}
