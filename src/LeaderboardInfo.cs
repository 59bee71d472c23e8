/*
 * Describes one leaderboard: display text, Steam identifier, importance weight and campaign
 * difficulty. It owns the downloader currently fetching that board. Download replaces that
 * downloader with a fresh one, which starts a new fetch. PostAScore uploads through the current
 * downloader and then marks the board Dirty, so a later sweep fetches it again.
 */
using System;
using System.Linq;
using SeltaVel.Core.Enumerations;
using UnityEngine;

public class LeaderboardInfo
{
	public string LeaderboardName { get; set; } = "";

	public string LeaderboardDescription { get; set; } = "";

	public string LeaderboardIdentifier { get; set; } = "";

	/// <summary>
	/// Text before the first space; for identifiers with a space-separated suffix letter this gives
	/// the shared prefix.
	/// </summary>
	public string LeaderboardIdentifierFirstWord => LeaderboardIdentifier.Split(' ').FirstOrDefault();

	public float ImportanceWeighting { get; set; } = 1f;

	public LeaderBoardEntryGetter LeaderboardDownloader { get; set; }

	public DifficultySettings CampaignDifficulty { get; set; } = DifficultySettings.Easy;

	public string Abbrev { get; set; } = "";

	public bool Dirty { get; set; }

	public void PostAScore(int score)
	{
		// Needs a downloader from an earlier Download call, because it posts to that downloader's
		// board handle.
		this.LeaderboardDownloader.PostScore(score);
		this.Download();
		// Set after Download, which clears Dirty, so the board stays marked for another fetch once
		// the upload may have landed.
		this.Dirty = true;
	}

	public void Download()
	{
		this.LeaderboardDownloader = new LeaderBoardEntryGetter(this.LeaderboardIdentifier);
		this.Dirty = false;
	}
}
