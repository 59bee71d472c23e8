// Stand-in for the engine's Ping, written from its callers: no other machine is reachable, so a ping finishes at once and never gets an answer.
using System;

namespace UnityEngine
{
	public class Ping
	{
		public Ping(string address) { ip = address; }
		public string ip { get; private set; }
		public bool isDone { get { return true; } }
		public int time { get { return -1; } }
		public void DestroyPing() { }
	}
}
