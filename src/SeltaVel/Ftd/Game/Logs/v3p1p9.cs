/*
 * Records one release's log data: Version, ReleaseDate, a Summary headline and a Pink override.
 * Pink makes two Add calls, a BugFix array of three pairs and a New array of four Translation
 * pairs. Each pair is a category label followed by its text.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p9 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 9);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 2, 1);
			}
		}

		protected override string Summary
		{
			get
			{
				return "More tools for translators and final fixes to the beta_test content";
			}
		}

		public override void Pink()
		{
			// Two of the three pairs share the Regression label and the third is Wings, so labels
			// within one array can differ.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Regression",
				"Fixed issues with hosting multiplayer games",
				"Regression",
				"Fixed some broken inventory thumbnails",
				"Wings",
				"'Missile strut block' added and now works as a strut block"
			});
			// Four pairs all labelled Translation. The key names in the text are plain wording and
			// bind no input here.
			base.Add(ChangeType.New, new string[]
			{
				"Translation",
				"CTRL+F5 now synchronises what is on screen in FTD with the localisation/translation tool. If the tool is not open it will open the JSON files containing the game text that is on screen. Useful for finding and fixing translation errors.",
				"Translation",
				"CTRL+F6 toggles between your currently selected language and english, to help translators look for mistakes",
				"Translation",
				"The translation tool now has a glossary feature in it",
				"Translation",
				"Changes made to the json text files automatically trigger updates in game"
			});
		}
	}
}
