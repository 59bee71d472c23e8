// Replacement for the framework's RpcRequest (a remote call waiting to be sent through a network view), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	public class RpcRequest
	{
		readonly Action<NetworkView> _send;

		public RpcRequest(Action<NetworkView> send)
		{
			_send = send;
		}

		/// <summary>When the request was made, on the real-time clock.</summary>
		public float TimeRequested { get; } = Time.realtimeSinceStartup;

		/// <summary>Called once the request has been sent.</summary>
		public Action FnOnCall { get; set; }

		public void Send(NetworkView view)
		{
			_send(view);
			FnOnCall?.Invoke();
		}
	}
}
