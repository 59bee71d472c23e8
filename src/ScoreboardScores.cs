/*
 * Keeps one row per Steam ID: AddScore overwrites the rank and score of an existing row instead of
 * adding a duplicate. This is how the overlapping downloads in LeaderBoardEntryGetter merge.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;

public class ScoreboardScores
{
	public List<ScoreboardScore> Scores = new List<ScoreboardScore>();

	public ScoreboardScores()
	{
		this.Scores = new List<ScoreboardScore>();
	}

	public void AddScore(CSteamID id, int ranking, int score)
	{
		ScoreboardScore scoreboardScore = this.Scores.FirstOrDefault((ScoreboardScore t) => t.SteamID == id);
		if (scoreboardScore != null)
		{
			scoreboardScore.Ranking = ranking;
			scoreboardScore.Score = score;
			return;
		}
		this.Scores.Add(new ScoreboardScore(id, ranking, score));
	}
}
