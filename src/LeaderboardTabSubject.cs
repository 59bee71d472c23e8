/*
 * Holds the leaderboard that a LeaderboardTab shows and detects changes in its downloader state.
 * NeedsRefresh compares the current state with the last recorded one and records the new state
 * when they differ. For example, a subject built while downloading records Working, and after the
 * download finishes the next call returns true and later calls return false. SetBoard and the
 * parameterless constructor start from NullState.
 */
using SeltaVel.Core.Logger;

public class LeaderboardTabSubject
{
	public LeaderboardInfo Board { get; set; }

	public bool HasBoard
	{
		get
		{
			// A board without a downloader counts as no board, so callers can safely read
			// Board.LeaderboardDownloader when this is true.
			return this.Board != null && this.Board.LeaderboardDownloader != null;
		}
	}

	private LeaderBoardEntryGetter.eState _currentState
	{
		get
		{
			// Missing board or downloader yields the enum's default value instead of throwing.
			return this.Board?.LeaderboardDownloader?.State ?? default(LeaderBoardEntryGetter.eState);
		}
	}

	public LeaderboardTabSubject(LeaderboardInfo info)
	{
		if (!SteamWrapper.Initialized)
		{
			AdvLogger.LogError("Should not be constructing LeaderboardTabSubject if not on Steam",
				LogOptions.Popup | LogOptions.StackTrace | LogOptions._AlertDevInGame);
		}
		this.Board = info;
		// Records the starting state so the first NeedsRefresh does not report a change that has
		// not happened.
		this._lastRecordedState = info?.LeaderboardDownloader?.State ?? default(LeaderBoardEntryGetter.eState);
	}

	public LeaderboardTabSubject()
	{
	}

	public bool NeedsRefresh()
	{
		// With no board this always returns false, so a subject from the parameterless constructor
		// never asks for a rebuild until SetBoard is called.
		if (this.Board != null)
		{
			LeaderBoardEntryGetter.eState lastRecordedState = this._lastRecordedState;
			LeaderBoardEntryGetter.eState currentState = this._currentState;
			if (lastRecordedState != currentState)
			{
				this._lastRecordedState = this._currentState;
				return true;
			}
		}
		return false;
	}

	public void SetBoard(LeaderboardInfo board)
	{
		if (this.Board != board)
		{
			this.Board = board;
			// Resetting to NullState makes the next NeedsRefresh return true unless the new
			// board's current state also equals NullState; assigning the same board changes
			// nothing.
			this._lastRecordedState = LeaderBoardEntryGetter.eState.NullState;
		}
	}

	private LeaderBoardEntryGetter.eState _lastRecordedState = LeaderBoardEntryGetter.eState.NullState;
}
