/*
 * Declares one release's log entries: Version, ReleaseDate, Summary, a Pink override with six Add
 * calls and a Red override with one. Each array alternates a category label with its text. Pink
 * groups pairs by ChangeType in each call, so the Launcher topic appears in both a BugFix call and
 * an Improvement call.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p2p2 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 2, 2);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Same date as v3p2p1, so only Version separates these two releases.
				return new DateTime(2021, 2, 11);
			}
		}

		protected override string Summary
		{
			get
			{
				return "Tweaks to launcher and fixes to sound block and a few other things";
			}
		}

		public override void Pink()
		{
			base.Add(ChangeType.BugFix, new string[]
			{
				"Air pumps",
				"[BUGS-1814] air/helium pumps now correctly recalculate pumpable space sharing when walls are built between them",
				"Launcher",
				"'hover sounds' on the launcher no longer sound when the launcher is not in focus"
			});
			// Two Launcher Improvement pairs. They must be kept apart from the Launcher BugFix
			// pair above because their ChangeType differs.
			base.Add(ChangeType.Improvement, new string[]
			{
				"Launcher",
				"The launcher is now much more easily navigated with click and drag, and the rows have been moved around and resized",
				"Launcher",
				"The scroll wheel and scroll bars have been removed from the launcher to avoid confusion: the universal method of navigation for this interface is click and drag."
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Chairs",
				"A movement of the rambot chair location has been reverted, he's now back where he's always been"
			});
			// One Sound Block BugFix pair, followed by two New calls for the same label, each also
			// holding one pair.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Sound Block",
				"Sound block now plays #hashtag sounds"
			});
			base.Add(ChangeType.New, new string[]
			{
				"Sound Block",
				"#Hashtag sound system can now also load .ogg files (as well as .wav)"
			});
			base.Add(ChangeType.New, new string[]
			{
				"Sound Block",
				"Mods with audio clip definitions that reference a hashtag are now included properly in the full hashtag system (previously only playable from sound blocks)."
			});
		}

		/// <summary>
		/// Red adds a single Starter fort Improvement pair.
		/// </summary>
		public override void Red()
		{
			base.Add(ChangeType.Improvement, new string[]
			{
				"Starter fort",
				"Added teleport pad and respawn beacon to start fortress in case of accidents."
			});
		}
	}
}
