// Replacement for the framework's ByteStore (a large shared byte buffer that savers write into), written from its callers.
using System;

namespace SeltaVel.Core.Serialisation.AsDouble
{
	public static class ByteStore
	{
		/// <summary>The shared buffer, 64 MB.</summary>
		public static readonly byte[] MegaBytes = new byte[64 * 1024 * 1024];

		/// <summary>A copy of the first bytes of the shared buffer.</summary>
		public static byte[] Truncate(uint length)
		{
			byte[] copy = new byte[length];
			Array.Copy(MegaBytes, copy, length);
			return copy;
		}
	}
}
