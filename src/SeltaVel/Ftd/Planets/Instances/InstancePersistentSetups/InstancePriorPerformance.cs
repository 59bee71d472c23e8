/*
 * Tracks a player's record on one instance: wins, losses, fastest time, cheapest cost and highest
 * score, and turns them into localised display strings. A value of -1 marks a record not yet set.
 * The string properties show N/A for any value of zero or below.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstancePriorPerformance
	{
		static InstancePriorPerformance()
		{
			InstancePriorPerformance._locFile = Loc.GetFile("Instance_PriorPerformance");
		}

		public bool Completed { get; set; } = false;

		public float FastestTime { get; set; } = -1f;

		public float CheapestRun { get; set; } = -1f;

		public float HighestScore { get; set; } = -1f;

		public int Playthroughs { get; set; } = 0;

		public int Attempts = 0;

		public int Losses { get; set; } = 0;

		/// <summary>
		/// Fastest time and cheapest cost take the new value outright until a positive record
		/// exists, then keep the minimum. For example, FastestTime -1 and time 300 store 300, and a
		/// later 250 stores 250. Highest score keeps the maximum, and the -1 start lets any real
		/// score replace it.
		/// </summary>
		public void RegisterWin(float time, float cost, float score)
		{
			this.Completed = true;
			this.Playthroughs++;
			this.HighestScore = Mathf.Max(score, this.HighestScore);
			this.FastestTime = ((this.FastestTime > 0f) ? Mathf.Min(this.FastestTime, time) : time);
			this.CheapestRun = ((this.CheapestRun > 0f) ? Mathf.Min(this.CheapestRun, cost) : cost);
		}

		[JsonIgnore]
		public string FastestTimeString
		{
			get
			{
				if (this.FastestTime <= 0f)
				{
					return InstancePriorPerformance._locFile.Get("String_N/A", "N/A", true);
				}
				return Conversions.FloatToTimeString(this.FastestTime);
			}
		}

		[JsonIgnore]
		public string CheapestRunString
		{
			get
			{
				if (this.CheapestRun <= 0f)
				{
					return InstancePriorPerformance._locFile.Get("String_N/A", "N/A", true);
				}
				return this.CheapestRun.ToLargeReadable();
			}
		}

		[JsonIgnore]
		public string HighestScoreString
		{
			get
			{
				if (this.HighestScore <= 0f)
				{
					return InstancePriorPerformance._locFile.Get("String_N/A", "N/A", true);
				}
				return this.HighestScore.ToLargeReadable();
			}
		}

		/// <summary>
		/// After any win counted in Playthroughs, this switches from the never-completed text to
		/// the summary of all four records.
		/// </summary>
		public string ProgressString()
		{
			if (this.Playthroughs == 0)
			{
				return InstancePriorPerformance._locFile.Get("Return_Completed", "Never completed", true);
			}
			return InstancePriorPerformance._locFile.Format("Return_TfastedTime", "Completed!\n\t-wins {0}\n\t-fasted time {1}\n\t-cheapest run {2}\n\t-highest score {3}", new object[]
			{
				this.Playthroughs,
				this.FastestTimeString,
				this.CheapestRunString,
				this.HighestScoreString
			});
		}

		public void RegisterLoss()
		{
			this.Losses++;
		}

		public static ILocFile _locFile;
	}
}
