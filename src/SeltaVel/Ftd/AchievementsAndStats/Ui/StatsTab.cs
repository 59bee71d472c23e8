/*
 * Builds the stats and achievements tab. An achievements table holds one 64x64 image per
 * achievement, with its tooltip built by a delegate from the achievement's data, followed by a
 * table of stat readouts. AddInt and AddFloat fetch a stat definition from StatsList and add a
 * display whose text uses the definition's Name as a format string, filled with the current value
 * or a grey fallback. All visible strings come from the Stats_Tab localisation file with English
 * defaults.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.AchievementsAndStats.Ui
{
	public class StatsTab : SuperScreen<StatsSubject>
	{
		public StatsTab(ConsoleWindow window, StatsSubject focus) : base(window, focus)
		{
		}

		public override void Build()
		{
			base.Build();
			CreateHeader(StatsTab._locFile.Get("Header_Achievements", "Achievements", true), new ToolTip(StatsTab._locFile.Get("Header_Achievements_Tip", "View the achievements you've unlocked, and still need to unlock", true), 200f), InsertPosition.WindowTop);
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(10, 20);
			screenSegmentTable.SqueezeTable = true;
			for (int i = 0; i < StatsSubject.NumberOfAchievements; i++)
			{
				// Copied into a per-iteration local so each delegate captures its own achievement
				// rather than the shared loop counter.
				StatsSubject.Achievement AtI = StatsSubject.Achievements[i];
				screenSegmentTable.AddInterpretter<TextureDisplay>(new TextureDisplay(M.m<Texture2D>(() => AtI.Image), 64, 64, M.m<ProTip>(delegate
				{
					ProTip proTip = new ProTip();
					proTip.SetSpecial_Name(AtI.PublicName, AtI.PublicDescription);
					if (AtI.Completed)
					{
						proTip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(300, StatsTab._locFile.Get("String_YouveCompletedThisAchievement", "<color=magenta>You've completed this achievement! Well done!</color>", true)), Position.Bottom);
					}
					// -1 marks an unknown percentage; the bar fill is percentage / 100, so 37.5
					// gives 0.375.
					if (AtI.PercentageWhoHaveCompleted != -1f)
					{
						proTip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(StatsTab._locFile.Format("Bar_%OfPlayers", "{0}% of players have completed this", new object[]
						{
							Rounding.R2(AtI.PercentageWhoHaveCompleted)
						}), AtI.PercentageWhoHaveCompleted / 100f, true), Position.Bottom);
					}
					string text;
					float value;
					// A progress bar appears only when StatsList relates a stat to this
					// achievement, supplying the bar text and fill.
					if (StatsList.GetRelationshipToAchievement(AtI.ApiName, out text, out value))
					{
						proTip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(text, value, true), Position.Bottom);
					}
					// The tooltip image is capped at 256 in its larger dimension.
					proTip.Add<ProTipSegment_Texture>(ProTipSegment_Texture.CreateWithMaxDimension(AtI.Image, 256f), Position.Bottom);
					return proTip;
				})));
			}
			CreateSpace(100);
			CreateHeader(StatsTab._locFile.Get("Header_Stats", "Stats", true), new ToolTip(StatsTab._locFile.Get("Header_Stats_Tip", "View your stats, some of which count towards your achievements", true), 200f), InsertPosition.WindowTop);
			ScreenSegmentTable statsTable = CreateTableSegment(3, 30);
			statsTable.SpaceBelow = 30f;
			statsTable.SqueezeTable = false;
			// Each call appends one readout, in the order written here.
			this.AddInt(StatNames.int_planes_destroyed, statsTable);
			this.AddInt(StatNames.int_maximum_speed, statsTable);
			this.AddInt(StatNames.int_commodities_given, statsTable);
			this.AddInt(StatNames.int_commodities_made, statsTable);
			this.AddInt(StatNames.int_adventure_progression, statsTable);
			this.AddInt(StatNames.int_small_godlies, statsTable);
			this.AddInt(StatNames.int_large_godlies, statsTable);
			this.AddInt(StatNames.int_missiles_destroyed, statsTable);
			this.AddInt(StatNames.int_explosive_damage, statsTable);
			// Battle merits is the only floating-point stat, so it goes through AddFloat.
			this.AddFloat(StatNames.float_battle_merits, statsTable);
			this.AddInt(StatNames.int_alpha_strike, statsTable);
            this.AddInt(StatNames.int_sd_kills, statsTable);
        }

		private void AddInt(StatNames name, IScreenSegment segment)
		{
			IStatDefinition<int> @int = StatsList.GetInt(name);
			segment.AddInterpretter<SubjectiveDisplay<IStatDefinition<int>>>(SubjectiveDisplay<IStatDefinition<int>>.Quick(@int, M.m<IStatDefinition<int>>(delegate(IStatDefinition<int> I)
			{
				int currentValue;
				if (I.GetCurrentValue(out currentValue))
				{
					// For example, a Name of "Planes destroyed: {0}" and a value of 12 give
					// "Planes destroyed: <color=cyan>12</color>".
					return string.Format(I.Name, string.Format("<color=cyan>{0}</color>", currentValue));
				}
				// When the value cannot be read, the same Name format receives the grey fallback
				// text instead.
				return string.Format(I.Name, StatsTab._locFile.Get("Return_CouldNotRetrieveStat", "<color=grey>[could not retrieve stat]</color>", true));
			}), @int.Description));
		}

		/// <summary>
		/// Mirrors AddInt for float stats; the value is printed with default float formatting.
		/// </summary>
		private void AddFloat(StatNames name, IScreenSegment segment)
		{
			IStatDefinition<float> @float = StatsList.GetFloat(name);
			segment.AddInterpretter<SubjectiveDisplay<IStatDefinition<float>>>(SubjectiveDisplay<IStatDefinition<float>>.Quick(@float, M.m<IStatDefinition<float>>(delegate(IStatDefinition<float> I)
			{
				float currentValue;
				if (I.GetCurrentValue(out currentValue))
				{
					return string.Format(I.Name, string.Format("<color=cyan>{0}</color>", currentValue));
				}
				return string.Format(I.Name, StatsTab._locFile.Get("Return_CouldNotRetrieveStat", "<color=grey>[could not retrieve stat]</color>", true));
			}), @float.Description));
		}

		public static ILocFile _locFile = Loc.GetFile("Stats_Tab");
	}
}
