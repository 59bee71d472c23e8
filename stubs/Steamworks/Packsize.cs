// Replacement for Steamworks.NET's Packsize check, written from its callers.
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// Checks that structures are laid out with the packing the Steam callbacks are declared with.
	/// </summary>
	public static class Packsize
	{
		public const int value = 8;

		public static bool Test()
		{
			return Marshal.SizeOf(typeof(ValvePackingSentinel_t)) == 32;
		}

		[StructLayout(LayoutKind.Sequential, Pack = Packsize.value)]
		private struct ValvePackingSentinel_t
		{
			public uint m_u32;
			public ulong m_u64;
			public ushort m_u16;
			public double m_d;
		}
	}
}
