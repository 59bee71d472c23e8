// Replacement for the framework's NetworkViewSerialisationInterface (the objects whose state goes over the network on a fixed network view), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Networking
{
	public static class NetworkViewSerialisationInterface
	{
		static readonly Dictionary<int, ISerialisedOverNetwork> Objects = new Dictionary<int, ISerialisedOverNetwork>();

		/// <summary>Sets the object whose WriteStream and ReadStream carry the state of the given network view; the network has no peers, so it is only kept.</summary>
		public static void SetSerialisingObject(ISerialisedOverNetwork serialisingObject, int view)
		{
			lock (Objects)
			{
				Objects[view] = serialisingObject;
			}
		}
	}
}
