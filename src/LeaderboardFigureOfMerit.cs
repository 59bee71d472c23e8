/*
 * Combines the player's placements on several leaderboards into one number. Each entry derives a
 * ScoreAdjustment from its fractional position in a scoreboard via Interp.TwoPointsClamped and
 * scales it by its mission weight. SortAndCalculate orders the entries by that product, largest
 * first. It gives the first six full weight and each later one a falling weight of 1/(i-4). The
 * weighted products are summed into FigureOfMerit.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using UnityEngine;

public class LeaderboardFigureOfMerit
{
	public float FigureOfMerit { get; private set; }

	public List<LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry> Adjustments = new List<LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry>();

	public void SortAndCalculate()
	{
		this.Adjustments.Sort((LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry x, LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry y) => x.SortingFactor.CompareTo(y.SortingFactor));
		// The ascending sort followed by Reverse leaves the largest SortingFactor first.
		this.Adjustments.Reverse();
		for (int i = 0; i < this.Adjustments.Count; i++)
		{
			// Example: indexes 0 to 5 give Max(negative or 1, 1) = 1, so weight 1; index 6 gives
			// 1/2 and index 7 gives 1/3.
			this.Adjustments[i].Weighting = 1f / (float)Mathf.Max(i - 4, 1);
		}
		// An empty Adjustments list yields 0.
		this.FigureOfMerit = this.Adjustments.Sum((LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry t) => t.TotalFactoredAdjustment);
	}

	public class LeaderboardFigureOfMeritEntry
	{
		public float TotalFactoredAdjustment
		{
			get
			{
				return this.ScoreAdjustment * this.MissionWeighting * this.Weighting;
			}
		}

		public float SortingFactor
		{
			get
			{
				return this.ScoreAdjustment * this.MissionWeighting;
			}
		}

		public float ScoreAdjustment
		{
			get
			{
				return Interp.TwoPointsClamped(0f, 1f, 0.5f, 0f, this.PositionInScoreboard);
			}
		}

		public LeaderboardFigureOfMeritEntry(float positionInScoreboard, float missionWeighting, string name)
		{
			this.PositionInScoreboard = positionInScoreboard;
			this.MissionWeighting = missionWeighting;
			this.Name = name;
		}

		public float MissionWeighting;

		public string Name;

		public float Weighting;

		public float PositionInScoreboard;
	}
}
