/*
 * Fetches one Steam leaderboard asynchronously. The constructor asks Steam to find the board by
 * name. When the board is found, two entry downloads start, one around the local user and one over
 * the global top, each with its own CallResult. Both downloads report to the same handler, which
 * merges their rows into Scores and recomputes the player's ranking. State starts as Working and
 * becomes Ready once both downloads have returned. It becomes Failed if Steam is not initialised,
 * the board is not found, or a download reports an IO failure. PostScore uploads to the found
 * board's handle.
 */
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using Steamworks;

public class LeaderBoardEntryGetter
{
	/// <summary>
	/// Global rank of the local user among the downloaded rows, or -1 once a download has finished
	/// without finding them; 0 before any download completes.
	/// </summary>
	private int _playerRanking;

	private CallResult<LeaderboardFindResult_t> _leaderboardFindResult;

	private CallResult<LeaderboardScoresDownloaded_t> _leaderboardScoresDownloaded;

	private CallResult<LeaderboardScoresDownloaded_t> _leaderboardAroundUserDownloaded;

	/// <summary>
	/// Number of download callbacks still expected; State turns Ready only when it reaches zero.
	/// </summary>
	private int _pendingDownloads;

	/// <summary>
	/// Valid only after OnLeaderboardFindResult succeeds; PostScore and both downloads use it.
	/// </summary>
	private SteamLeaderboard_t _leaderboardHandle;

	public string LeaderboardIdentifier { get; set; }

	public LeaderBoardEntryGetter.eState State = LeaderBoardEntryGetter.eState.Working;

	public ScoreboardScores Scores = new ScoreboardScores();

	/// <summary>
	/// Total entry count Steam reports for the board, not the number of rows downloaded; used as
	/// the denominator when turning a rank into a fractional position.
	/// </summary>
	public int EntryCount { get; private set; }

	public int GetPlayerRanking()
	{
		return this._playerRanking;
	}

	private void CalculatePlayerRanking()
	{
		CSteamID steamid = SteamUser.GetSteamID();
		// Matches the local user's Steam ID against every row merged so far from either download.
		ScoreboardScore scoreboardScore = this.Scores.Scores.FirstOrDefault((ScoreboardScore t) => t.SteamID == steamid);
		if (scoreboardScore != null)
		{
			this._playerRanking = scoreboardScore.Ranking;
			return;
		}
		this._playerRanking = -1;
	}

	public LeaderBoardEntryGetter(string leaderboardName)
	{
		if (SteamWrapper.Initialized)
		{
			// Both download CallResults dispatch to OnLeaderboardScoreDownloaded, so that handler
			// cannot tell which request a result belongs to.
			this._leaderboardFindResult = new CallResult<LeaderboardFindResult_t>(new CallResult<LeaderboardFindResult_t>.APIDispatchDelegate(this.OnLeaderboardFindResult));
			this._leaderboardScoresDownloaded = new CallResult<LeaderboardScoresDownloaded_t>(new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(this.OnLeaderboardScoreDownloaded));
			this._leaderboardAroundUserDownloaded = new CallResult<LeaderboardScoresDownloaded_t>(new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(this.OnLeaderboardScoreDownloaded));
			this.LeaderboardIdentifier = leaderboardName;
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName);
			// Binds the pending call to the find callback, which runs when Steam callbacks are
			// next dispatched.
			this._leaderboardFindResult.Set(handle, null);
			return;
		}
		this.State = LeaderBoardEntryGetter.eState.Failed;
	}

	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		// Steam reports the found flag as a byte, so 1 means the board exists.
		if (pCallback.m_bLeaderboardFound == 1)
		{
			this._leaderboardHandle = pCallback.m_hSteamLeaderboard;
			// Two downloads, each with its own CallResult; both report back through this callback.
			this._pendingDownloads = 2;
			// Range is relative to the user: up to 100 rows above and 100 below their own entry.
			SteamAPICall_t aroundUserCall = SteamUserStats.DownloadLeaderboardEntries(this._leaderboardHandle, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -100, 100);
			this._leaderboardAroundUserDownloaded.Set(aroundUserCall, null);
			// Absolute ranks 1 through 200.
			SteamAPICall_t topEntriesCall = SteamUserStats.DownloadLeaderboardEntries(this._leaderboardHandle, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 200);
			this._leaderboardScoresDownloaded.Set(topEntriesCall, null);
			this.EntryCount = SteamUserStats.GetLeaderboardEntryCount(this._leaderboardHandle);
			return;
		}
		this.State = LeaderBoardEntryGetter.eState.Failed;
	}

	private void OnLeaderboardScoreDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		if (bIOFailure)
		{
			this.State = LeaderBoardEntryGetter.eState.Failed;
			return;
		}
		// Example: the first callback lowers the counter from 2 to 1; the second lowers it to 0
		// and sets Ready. The rows are added within the same call, so anything polling State sees
		// them together.
		if (--this._pendingDownloads == 0)
		{
			this.State = LeaderBoardEntryGetter.eState.Ready;
		}
		for (int index = 0; index < pCallback.m_cEntryCount; ++index)
		{
			LeaderboardEntry_t leaderboardEntry_t;
			// Buffer for up to three detail ints per entry, matching the size passed to
			// GetDownloadedLeaderboardEntry.
			int[] entryDetails = new int[3];
			SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, index, out leaderboardEntry_t, entryDetails, 3);
			// AddScore updates an existing row for the same Steam ID, so a user present in both
			// ranges is stored once.
			this.Scores.AddScore(leaderboardEntry_t.m_steamIDUser, leaderboardEntry_t.m_nGlobalRank, leaderboardEntry_t.m_nScore);
		}
		// Recomputed after each download, so the ranking can appear after the first result, before
		// State is Ready.
		this.CalculatePlayerRanking();
	}

	public void PostScore(int score)
	{
		if (SteamWrapper.Initialized)
		{
			int[] pScoreDetails = new int[1];
			// KeepBest makes Steam keep the better of the stored score and this one; no detail
			// ints are sent (count 0).
			SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(this._leaderboardHandle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, pScoreDetails, 0);
			return;
		}
	}

	public enum eState
	{
		NullState,
		Working,
		Failed,
		Ready
	}
}
