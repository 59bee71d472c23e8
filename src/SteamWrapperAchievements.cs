using Steamworks;

/// <summary>
/// Finds a Steam leaderboard by name and posts scores to it. state tells how far the last request
/// got: without Steam initialised a request goes straight to error.
/// </summary>
public class SteamWrapperAchievements
{
	private static SteamWrapperAchievements _instance;

	public static SteamWrapperAchievements Instance
	{
		get { return _instance ?? (_instance = new SteamWrapperAchievements()); }
	}

	public enum enumState
	{
		idle,
		finding,
		downloading,
		downloaded,
		error
	}

	public enumState state = enumState.idle;

	private CallResult<LeaderboardFindResult_t> _leaderboardFindResult;

	private CallResult<LeaderboardScoresDownloaded_t> _leaderboardScoresDownloaded;

	private SteamLeaderboard_t _leaderboardHandle;

	/// <summary>
	/// The name of the board last found; scores are only posted to that board.
	/// </summary>
	public string LeaderboardName { get; private set; }

	private SteamWrapperAchievements()
	{
	}

	public void RequestLeaderboard(string leaderboardName)
	{
		LeaderboardName = null;
		if (!SteamWrapper.Initialized)
		{
			state = enumState.error;
			return;
		}
		state = enumState.finding;
		_leaderboardFindResult = new CallResult<LeaderboardFindResult_t>(delegate(LeaderboardFindResult_t result, bool ioFailure)
		{
			OnLeaderboardFound(result, ioFailure, leaderboardName);
		});
		_leaderboardFindResult.Set(SteamUserStats.FindLeaderboard(leaderboardName), null);
	}

	private void OnLeaderboardFound(LeaderboardFindResult_t result, bool ioFailure, string leaderboardName)
	{
		if (ioFailure || result.m_bLeaderboardFound != 1)
		{
			state = enumState.error;
			return;
		}
		_leaderboardHandle = result.m_hSteamLeaderboard;
		LeaderboardName = leaderboardName;
		state = enumState.downloading;
		_leaderboardScoresDownloaded = new CallResult<LeaderboardScoresDownloaded_t>(OnScoresDownloaded);
		_leaderboardScoresDownloaded.Set(SteamUserStats.DownloadLeaderboardEntries(_leaderboardHandle, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0), null);
	}

	private void OnScoresDownloaded(LeaderboardScoresDownloaded_t result, bool ioFailure)
	{
		state = ioFailure ? enumState.error : enumState.downloaded;
	}

	/// <summary>
	/// Posts the score, keeping the player's best, to the named board if it is the one found.
	/// False when Steam is not initialised or that board was not found.
	/// </summary>
	public bool UploadLeaderboardResult(int score, string leaderboardName)
	{
		if (!SteamWrapper.Initialized || LeaderboardName == null || LeaderboardName != leaderboardName)
		{
			return false;
		}
		SteamUserStats.UploadLeaderboardScore(_leaderboardHandle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, new int[0], 0);
		return true;
	}
}
