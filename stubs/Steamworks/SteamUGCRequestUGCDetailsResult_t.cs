// Stand-in for Steamworks.NET's SteamUGCRequestUGCDetailsResult_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct SteamUGCRequestUGCDetailsResult_t
	{
		public const int k_iCallback = 3406;

		public SteamUGCDetails_t m_details;

		public bool m_bCachedData;
	}
}
