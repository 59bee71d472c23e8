// Replacement for the framework's InstantComs (remote calls sent at once rather than queued), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	public class InstantComs
	{
		public static InstantComs me = new InstantComs();

		public static InstantComs GetSingleton()
		{
			return me;
		}

		/// <summary>The view calls go through: the launch scene's network object's, set by the start.</summary>
		public NetworkView View { get; set; }

		/// <summary>How many calls had no view to go through.</summary>
		public int Unsent { get; private set; }

		public void SendRpc(RpcRequest request)
		{
			if (View == null)
			{
				Unsent++;
				return;
			}
			request.Send(View);
		}
	}
}
