// Stand-in for the engine's legacy Network, written from its callers: one local peer that can call itself a server,
// with no connections; connecting elsewhere fails.
using System;

namespace UnityEngine
{
	public static class Network
	{
		private static int s_NextViewID;
		private static NetworkPeerType s_PeerType = NetworkPeerType.Disconnected;

		public static NetworkPlayer player
		{
			get { return new NetworkPlayer(0); }
		}

		public static double time
		{
			get { return Time.realtimeSinceStartup; }
		}

		public static NetworkPlayer[] connections
		{
			get { return new NetworkPlayer[0]; }
		}

		public static NetworkPeerType peerType
		{
			get { return s_PeerType; }
		}

		public static bool isServer
		{
			get { return s_PeerType == NetworkPeerType.Server; }
		}

		public static bool isClient
		{
			get { return s_PeerType == NetworkPeerType.Client; }
		}

		public static int maxConnections { get; set; }
		public static string incomingPassword { get; set; } = "";
		public static bool useProxy { get; set; }
		public static string proxyIP { get; set; } = "";
		public static int proxyPort { get; set; }
		public static string proxyPassword { get; set; } = "";
		public static string natFacilitatorIP { get; set; } = "";
		public static int natFacilitatorPort { get; set; }
		public static string connectionTesterIP { get; set; } = "";
		public static int connectionTesterPort { get; set; }
		public static int minimumAllocatableViewIDs { get; set; } = 100;
		public static float sendRate { get; set; } = 15f;
		public static bool isMessageQueueRunning { get; set; } = true;

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (s_PeerType != NetworkPeerType.Disconnected)
			{
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			maxConnections = connections;
			s_PeerType = NetworkPeerType.Server;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort)
		{
			return InitializeServer(connections, listenPort, false);
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort, string password)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(string[] IPs, int remotePort)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(string[] IPs, int remotePort, string password)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(string GUID)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(string GUID, string password)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(HostData hostData)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static NetworkConnectionError Connect(HostData hostData, string password)
		{
			return NetworkConnectionError.ConnectionFailed;
		}

		public static void Disconnect()
		{
			s_PeerType = NetworkPeerType.Disconnected;
		}

		public static void Disconnect(int timeout)
		{
			s_PeerType = NetworkPeerType.Disconnected;
		}

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID(++s_NextViewID);
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove)
		{
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove, int group)
		{
		}

		public static void RemoveRPCs(NetworkViewID viewID)
		{
		}

		public static void RemoveRPCsInGroup(int group)
		{
		}

		public static void DestroyPlayerObjects(NetworkPlayer playerID)
		{
		}

		public static void Destroy(NetworkViewID viewID)
		{
			NetworkView view = NetworkView.Find(viewID);
			if (view != null)
			{
				Object.Destroy(view.gameObject);
			}
		}

		public static void Destroy(GameObject gameObject)
		{
			Object.Destroy(gameObject);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			return Object.Instantiate(prefab, position, rotation);
		}

		public static int GetAveragePing(NetworkPlayer player)
		{
			return player == Network.player ? 0 : -1;
		}

		public static int GetLastPing(NetworkPlayer player)
		{
			return GetAveragePing(player);
		}

		public static void SetSendingEnabled(int group, bool enabled)
		{
		}

		public static void SetReceivingEnabled(NetworkPlayer player, int group, bool enabled)
		{
		}

		public static void SetLevelPrefix(int prefix)
		{
		}

		public static ConnectionTesterStatus TestConnection()
		{
			return ConnectionTesterStatus.Error;
		}

		public static ConnectionTesterStatus TestConnection(bool forceTest)
		{
			return ConnectionTesterStatus.Error;
		}
	}
}
