// Stand-in for the engine's legacy Network, written from its callers: one local peer that can be a server, with no
// connections and no transport to other processes. It sends the engine's network messages (OnServerInitialized,
// OnFailedToConnect, OnDisconnectedFromServer, and the master server's OnMasterServerEvent) to every behaviour of the
// scene at the next frame, as the engine does; a connection only reaches a server of this process, which turns away
// a wrong password and cannot take a connection from itself, and anything else is not there and fails.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Network
	{
		private static int s_NextViewID;
		private static NetworkPeerType s_PeerType = NetworkPeerType.Disconnected;
		private static int s_ListenPort;
		private static bool s_UseNat;
		private static readonly List<Action> s_Messages = new List<Action>();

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
			s_ListenPort = listenPort;
			s_UseNat = useNat;
			EngineQueueMessage("OnServerInitialized", player);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort)
		{
			return InitializeServer(connections, listenPort, false);
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			return Connect(new[] { IP }, remotePort, "");
		}

		public static NetworkConnectionError Connect(string IP, int remotePort, string password)
		{
			return Connect(new[] { IP }, remotePort, password);
		}

		public static NetworkConnectionError Connect(string[] IPs, int remotePort)
		{
			return Connect(IPs, remotePort, "");
		}

		public static NetworkConnectionError Connect(string[] IPs, int remotePort, string password)
		{
			return EngineConnect(s_PeerType == NetworkPeerType.Server && remotePort == s_ListenPort && Array.IndexOf(IPs, player.ipAddress) >= 0, password);
		}

		public static NetworkConnectionError Connect(string GUID)
		{
			return Connect(GUID, "");
		}

		public static NetworkConnectionError Connect(string GUID, string password)
		{
			return EngineConnect(s_PeerType == NetworkPeerType.Server && GUID == player.guid, password);
		}

		public static NetworkConnectionError Connect(HostData hostData)
		{
			return Connect(hostData, "");
		}

		public static NetworkConnectionError Connect(HostData hostData, string password)
		{
			return hostData.useNat ? Connect(hostData.guid, password) : Connect(hostData.ip, hostData.port, password);
		}

		/// <summary>
		/// A connection attempt, answered at the next frame: a server of this process turns away a wrong password and
		/// then its own connection; no other machine is there.
		/// </summary>
		private static NetworkConnectionError EngineConnect(bool toThisServer, string password)
		{
			if (s_PeerType == NetworkPeerType.Client || s_PeerType == NetworkPeerType.Connecting)
			{
				return NetworkConnectionError.AlreadyConnectedToServer;
			}
			NetworkConnectionError answer = NetworkConnectionError.ConnectionFailed;
			if (toThisServer)
			{
				answer = incomingPassword.Length > 0 && password != incomingPassword ? NetworkConnectionError.InvalidPassword : NetworkConnectionError.AlreadyConnectedToServer;
			}
			EngineQueueMessage("OnFailedToConnect", answer);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			Disconnect(200);
		}

		/// <summary>A server shuts down (and the master server drops its listing), telling this peer as the engine does.</summary>
		public static void Disconnect(int timeout)
		{
			if (s_PeerType == NetworkPeerType.Disconnected)
			{
				return;
			}
			s_PeerType = NetworkPeerType.Disconnected;
			MasterServer.UnregisterHost();
			EngineQueueMessage("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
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

		/// <summary>The listing a registered server of this process gives the master server.</summary>
		internal static HostData EngineHostData(string gameTypeName, string gameName, string comment)
		{
			HostData data = new HostData();
			data.gameType = gameTypeName;
			data.gameName = gameName;
			data.comment = comment;
			data.ip = new[] { player.ipAddress };
			data.port = s_ListenPort;
			data.guid = player.guid;
			data.useNat = s_UseNat;
			data.passwordProtected = incomingPassword.Length > 0;
			data.connectedPlayers = connections.Length + 1;
			data.playerLimit = maxConnections + 1;
			return data;
		}

		/// <summary>Sends a network message to every behaviour of the scene at the next frame.</summary>
		internal static void EngineQueueMessage(string message, object value)
		{
			EngineQueue(() => EngineSendToScene(message, value));
		}

		internal static void EngineQueue(Action message)
		{
			s_Messages.Add(message);
		}

		/// <summary>Delivers the messages that fell due; the frame loop calls this once a frame.</summary>
		internal static void EngineSendMessages()
		{
			Action[] due = s_Messages.ToArray();
			s_Messages.Clear();
			foreach (Action message in due)
			{
				message();
			}
		}

		internal static void EngineSendToScene(string message, object value)
		{
			foreach (GameObject go in GameObject.EngineAllInScene())
			{
				if (go.activeInHierarchy)
				{
					go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
