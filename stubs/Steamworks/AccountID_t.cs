// Stand-in for Steamworks.NET's AccountID_t, written from its callers: Steam is not running here.
using System;

namespace Steamworks
{
	/// <summary>
	/// A Steam handle or id: a number compared by value. Invalid is the value no call ever gives.
	/// </summary>
	[Serializable]
	public struct AccountID_t : IEquatable<AccountID_t>, IComparable<AccountID_t>
	{
		public static readonly AccountID_t Invalid = new AccountID_t(0x0);

		public uint m_AccountID;

		public AccountID_t(uint value)
		{
			m_AccountID = value;
		}

		public override string ToString()
		{
			return m_AccountID.ToString();
		}

		public override bool Equals(object other)
		{
			return other is AccountID_t && this == (AccountID_t)other;
		}

		public override int GetHashCode()
		{
			return m_AccountID.GetHashCode();
		}

		public static bool operator ==(AccountID_t x, AccountID_t y)
		{
			return x.m_AccountID == y.m_AccountID;
		}

		public static bool operator !=(AccountID_t x, AccountID_t y)
		{
			return !(x == y);
		}

		public static explicit operator AccountID_t(uint value)
		{
			return new AccountID_t(value);
		}

		public static explicit operator uint(AccountID_t that)
		{
			return that.m_AccountID;
		}

		public bool Equals(AccountID_t other)
		{
			return m_AccountID == other.m_AccountID;
		}

		public int CompareTo(AccountID_t other)
		{
			return m_AccountID.CompareTo(other.m_AccountID);
		}
	}
}
