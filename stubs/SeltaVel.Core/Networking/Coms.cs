// Replacement for the framework's Coms (the queue of remote calls sent through the network each update), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	public static class Coms
	{
		static readonly Queue<RpcRequest> Requests = new Queue<RpcRequest>();
		static readonly Queue<RpcRequest> TransferRequests = new Queue<RpcRequest>();
		static readonly object Sync = new object();

		public static int RequestCount
		{
			get
			{
				lock (Sync)
				{
					return Requests.Count + TransferRequests.Count;
				}
			}
		}

		/// <summary>Seconds the last sent request waited in the queue.</summary>
		public static float RequestSendLatency { get; private set; }

		public static void AddRpc(RpcRequest request)
		{
			lock (Sync)
			{
				Requests.Enqueue(request);
			}
		}

		/// <summary>Queues a request that carries bulk data; these go after the ordinary ones.</summary>
		public static void AddTransferRpc(RpcRequest request)
		{
			lock (Sync)
			{
				TransferRequests.Enqueue(request);
			}
		}

		public static void Clear()
		{
			lock (Sync)
			{
				Requests.Clear();
				TransferRequests.Clear();
			}
		}

		/// <summary>Sends every queued request through the given view, ordinary ones first.</summary>
		public static void SendAll(NetworkView view)
		{
			while (true)
			{
				RpcRequest request;
				lock (Sync)
				{
					if (Requests.Count > 0)
					{
						request = Requests.Dequeue();
					}
					else if (TransferRequests.Count > 0)
					{
						request = TransferRequests.Dequeue();
					}
					else
					{
						return;
					}
				}
				RequestSendLatency = Time.realtimeSinceStartup - request.TimeRequested;
				request.Send(view);
			}
		}
	}
}
