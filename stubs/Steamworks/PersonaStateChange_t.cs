// Stand-in for Steamworks.NET's PersonaStateChange_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct PersonaStateChange_t
	{
		public const int k_iCallback = 304;

		public ulong m_ulSteamID;

		public int m_nChangeFlags;
	}
}
