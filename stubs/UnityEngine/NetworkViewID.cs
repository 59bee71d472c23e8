// Stand-in for the engine's NetworkViewID, written from its callers: the id of a NetworkView, handed out by Network.AllocateViewID.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Here any nonzero id counts as mine and is owned by the local player, where Unity reports the
	/// peer that allocated it.
	/// </summary>
	public struct NetworkViewID : IEquatable<NetworkViewID>
	{
		private readonly int m_Id;

		internal NetworkViewID(int id)
		{
			m_Id = id;
		}

		public static NetworkViewID unassigned
		{
			get { return new NetworkViewID(0); }
		}

		public bool isMine
		{
			get { return m_Id != 0; }
		}

		public NetworkPlayer owner
		{
			get { return Network.player; }
		}

		public static bool operator ==(NetworkViewID lhs, NetworkViewID rhs)
		{
			return lhs.m_Id == rhs.m_Id;
		}

		public static bool operator !=(NetworkViewID lhs, NetworkViewID rhs)
		{
			return lhs.m_Id != rhs.m_Id;
		}

		public bool Equals(NetworkViewID other)
		{
			return m_Id == other.m_Id;
		}

		public override bool Equals(object other)
		{
			return other is NetworkViewID && Equals((NetworkViewID)other);
		}

		public override int GetHashCode()
		{
			return m_Id;
		}

		public override string ToString()
		{
			return string.Format("ViewID {0} 0", m_Id);
		}
	}
}
