// Stand-in for the engine's NetworkPlayer, written from its callers: a peer of the legacy network (only the local one exists).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Here addresses are always loopback, ports are 0 and guid is the index, where Unity reports
	/// the peer's address, port and GUID.
	/// </summary>
	public struct NetworkPlayer : IEquatable<NetworkPlayer>
	{
		private readonly int m_Index;

		internal NetworkPlayer(int index)
		{
			m_Index = index;
		}

		public NetworkPlayer(string ip, int port)
		{
			m_Index = 0;
		}

		public string ipAddress
		{
			get { return "127.0.0.1"; }
		}

		public int port
		{
			get { return 0; }
		}

		public string guid
		{
			get { return m_Index.ToString(); }
		}

		public string externalIP
		{
			get { return "127.0.0.1"; }
		}

		public int externalPort
		{
			get { return 0; }
		}

		public static bool operator ==(NetworkPlayer lhs, NetworkPlayer rhs)
		{
			return lhs.m_Index == rhs.m_Index;
		}

		public static bool operator !=(NetworkPlayer lhs, NetworkPlayer rhs)
		{
			return lhs.m_Index != rhs.m_Index;
		}

		public bool Equals(NetworkPlayer other)
		{
			return m_Index == other.m_Index;
		}

		public override bool Equals(object other)
		{
			return other is NetworkPlayer && Equals((NetworkPlayer)other);
		}

		public override int GetHashCode()
		{
			return m_Index.GetHashCode();
		}

		public override string ToString()
		{
			return m_Index.ToString();
		}
	}
}
