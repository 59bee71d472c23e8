// Stand-in for the engine's NetworkMessageInfo, written from its callers: who sent a message, and when.
using System;

namespace UnityEngine
{
	public struct NetworkMessageInfo
	{
		internal NetworkMessageInfo(NetworkPlayer sender, double timestamp, NetworkView view)
		{
			this.sender = sender;
			this.timestamp = timestamp;
			networkView = view;
		}

		public NetworkPlayer sender { get; private set; }
		public double timestamp { get; private set; }
		public NetworkView networkView { get; private set; }

		public override string ToString()
		{
			return "sender " + sender + " at " + timestamp;
		}
	}
}
