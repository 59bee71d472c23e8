/*
 * Holds one downloaded leaderboard row: Steam ID, rank, score and a lazily resolved display name.
 * GetName triggers DiscoverName. When Steam already has the user's info, DiscoverName reads and
 * caches the persona name. Otherwise it returns a localised placeholder and asks again at most
 * once per second.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Steamworks;
using UnityEngine;

public class ScoreboardScore
{
	public static ILocFile _locFile;

	public CSteamID SteamID { get; set; }

	private string _nameOfPlayer { get; set; }

	public int Ranking { get; set; }

	public int Score { get; set; }

	static ScoreboardScore()
	{
		ScoreboardScore._locFile = Loc.GetFile("SteamClient_Leaderboards_ScoreboardScore");
	}

	public ScoreboardScore(CSteamID steamId, int ranking, int score)
	{
		this.SteamID = steamId;
		this.Ranking = ranking;
		this.Score = score;
	}

	/// <summary>
	/// Starts 10 seconds in the past so the first call is not throttled.
	/// </summary>
	private float _requestNameLaterTime = -10f;

	private bool _nameFound = false;

	private void DiscoverName()
	{
		if (this._nameFound)
		{
			return;
		}
		// Example: a request at time 5.0 means calls until 6.0 keep the placeholder without asking
		// Steam again.
		if (Time.time - this._requestNameLaterTime < 1f)
		{
			return;
		}
		// False means Steam already holds this user's info, so the persona name can be read now.
		if (!SteamFriends.RequestUserInformation(this.SteamID, false))
		{
			this._nameOfPlayer = SteamFriends.GetFriendPersonaName(this.SteamID);
			this._nameFound = true;
			return;
		}
		this._nameOfPlayer = ScoreboardScore._locFile.Get("String_NamePending", "Name Pending...", true);
		this._requestNameLaterTime = Time.time;
	}

	public string GetName()
	{
		this.DiscoverName();
		return this._nameOfPlayer;
	}
}
