// Stand-in for the engine's HostData, written from its callers: a game that the master server lists (the stand-in lists none).
using System;

namespace UnityEngine
{
	public class HostData
	{
		public bool useNat { get; set; }
		public string gameType { get; set; }
		public string gameName { get; set; }
		public int connectedPlayers { get; set; }
		public int playerLimit { get; set; }
		public string[] ip { get; set; }
		public int port { get; set; }
		public bool passwordProtected { get; set; }
		public string comment { get; set; }
		public string guid { get; set; }
	}
}
