// Stand-in for Steamworks.NET's LeaderboardFindResult_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct LeaderboardFindResult_t
	{
		public const int k_iCallback = 1104;

		public SteamLeaderboard_t m_hSteamLeaderboard;

		public byte m_bLeaderboardFound;
	}
}
