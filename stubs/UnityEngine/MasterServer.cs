// Stand-in for the engine's MasterServer, written from its callers: the master server holds only what this process
// registers (there is no transport to other processes); its answers come as OnMasterServerEvent at the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class MasterServer
	{
		private static HostData s_Registered;
		private static HostData[] s_HostList = new HostData[0];

		/// <summary>
		/// Unity starts these at its own public master server, while here they start empty and
		/// zero, and nothing in this class reads them, so changing them changes no answer.
		/// </summary>
		public static string ipAddress { get; set; } = "";
		public static int port { get; set; }
		public static int updateRate { get; set; }
		public static bool dedicatedServer { get; set; }

		public static void RegisterHost(string gameTypeName, string gameName)
		{
			RegisterHost(gameTypeName, gameName, "");
		}

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			MasterServerEvent answer = MasterServerEvent.RegistrationSucceeded;
			if (!Network.isServer)
			{
				answer = MasterServerEvent.RegistrationFailedNoServer;
			}
			else if (string.IsNullOrEmpty(gameName))
			{
				answer = MasterServerEvent.RegistrationFailedGameName;
			}
			else if (string.IsNullOrEmpty(gameTypeName))
			{
				answer = MasterServerEvent.RegistrationFailedGameType;
			}
			else
			{
				s_Registered = Network.EngineHostData(gameTypeName, gameName, comment);
			}
			Network.EngineQueueMessage("OnMasterServerEvent", answer);
		}

		public static void UnregisterHost()
		{
			s_Registered = null;
		}

		public static void RequestHostList(string gameTypeName)
		{
			Network.EngineQueue(() =>
			{
				List<HostData> list = new List<HostData>();
				if (s_Registered != null && s_Registered.gameType == gameTypeName)
				{
					list.Add(s_Registered);
				}
				s_HostList = list.ToArray();
				Network.EngineSendToScene("OnMasterServerEvent", MasterServerEvent.HostListReceived);
			});
		}

		public static HostData[] PollHostList()
		{
			return (HostData[])s_HostList.Clone();
		}

		public static void ClearHostList()
		{
			s_HostList = new HostData[0];
		}
	}
}
