// Stand-in for Steamworks.NET's LeaderboardScoresDownloaded_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct LeaderboardScoresDownloaded_t
	{
		public const int k_iCallback = 1105;

		public SteamLeaderboard_t m_hSteamLeaderboard;

		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;

		public int m_cEntryCount;
	}
}
