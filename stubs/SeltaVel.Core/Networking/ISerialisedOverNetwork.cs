// Replacement for the framework's ISerialisedOverNetwork, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	/// <summary>Something whose state is written to and read from a network stream.</summary>
	public interface ISerialisedOverNetwork
	{
		void WriteStream(BitStream stream);

		void ReadStream(BitStream stream, double timestamp);
	}
}
