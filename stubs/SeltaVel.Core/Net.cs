// Replacement for the framework's Net (whether this game is a network client, server or alone), written from its callers.
using UnityEngine;

namespace SeltaVel.Core
{
	public static class Net
	{
		/// <summary>How this game takes part in a network game: the engine's peer type (alone while not connected).</summary>
		public static NetworkType NetworkType => Network.isServer ? NetworkType.Server : Network.isClient ? NetworkType.Client : NetworkType.SinglePlayer;

		/// <summary>This game's own player on the network.</summary>
		public static NetworkPlayer NetworkPlayer { get; set; }

		public static bool IsClient => NetworkType == NetworkType.Client;

		public static bool NotClient => !IsClient;

		public static bool IsServer => NetworkType == NetworkType.Server || NetworkType == NetworkType.ListenServer || NetworkType == NetworkType.Dedicated || NetworkType == NetworkType.Networked;

		public static bool IsDisconnected => NetworkType == NetworkType.SinglePlayer;

		public static bool IsConnected => !IsDisconnected;

		public static string Describe()
		{
			return IsClient ? "client" : IsServer ? "server" : "single player";
		}
	}
}
