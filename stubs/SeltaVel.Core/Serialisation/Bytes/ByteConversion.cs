// Replacement for the framework's ByteConversion (reads numbers back out of byte arrays), written from its callers.
using System;

namespace SeltaVel.Core.Serialisation.Bytes
{
	public static class ByteConversion
	{
		/// <summary>The unsigned int stored (little-endian, as BitConverter writes it) at the index; the index is not moved.</summary>
		public static uint ConvertOutAnUnsignedInt(byte[] data, uint index)
		{
			return BitConverter.ToUInt32(data, (int)index);
		}
	}
}
