// Stand-in for Steamworks.NET's LeaderboardEntry_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// One entry of a leaderboard; the boards are empty here.
	/// </summary>
	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;

		public int m_nGlobalRank;

		public int m_nScore;

		public int m_cDetails;

		public UGCHandle_t m_hUGC;
	}
}
