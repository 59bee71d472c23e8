// Stand-in for Steamworks.NET's SteamUserStats, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// Stats, achievements and leaderboards. Nobody is logged in: there are no stats or
	/// achievements to read, nothing can be set or stored, and the leaderboards are empty.
	/// </summary>
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			pData = 0f;
			return false;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			return false;
		}

		public static bool SetStat(string pchName, float fData)
		{
			return false;
		}

		public static bool SetStat(string pchName, int nData)
		{
			return false;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return false;
		}

		public static bool SetAchievement(string pchName)
		{
			return false;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			return false;
		}

		public static uint GetNumAchievements()
		{
			return 0u;
		}

		public static string GetAchievementName(uint iAchievement)
		{
			return "";
		}

		/// <summary>
		/// Always 0, meaning no icon; Steamworks gives an image handle once the icon has loaded.
		/// </summary>
		public static int GetAchievementIcon(string pchName)
		{
			return 0;
		}

		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			return "";
		}

		public static bool GetAchievementAchievedPercent(string pchName, out float pflPercent)
		{
			pflPercent = 0f;
			return false;
		}

		public static SteamAPICall_t RequestGlobalAchievementPercentages()
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			return SteamAPICall_t.Invalid;
		}

		public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
		{
			return 0;
		}

		/// <summary>
		/// pDetails is left as given and cDetailsMax is ignored; Steamworks copies up to
		/// cDetailsMax detail ints of the entry into pDetails.
		/// </summary>
		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = new LeaderboardEntry_t();
			return false;
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			return SteamAPICall_t.Invalid;
		}
	}
}
