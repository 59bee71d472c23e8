/*
 * Describes one release through Adder overrides with a one-line Summary, Version and ReleaseDate,
 * and only Pink adds entries. Pink makes eight Add calls, each passing exactly one
 * label/description pair: six are tagged BugFix and two Improvement.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p2p4 : Adder
	{
		/// <summary>
		/// Returns the same literal on every read. Being protected, it is visible only to Adder and
		/// its subclasses.
		/// </summary>
		protected override string Summary
		{
			get
			{
				return "More bug fixes";
			}
		}

		public override V Version
		{
			get
			{
				return new V(3, 2, 4);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 2, 22);
			}
		}

		public override void Pink()
		{
			base.Add(ChangeType.BugFix, new string[]
			{
				"APS",
				"[BUGS-3056] a railgun will now respect it's energy limitations even when multiple LWCs are trying to get it to fire simultaneously (used to result in extra shorts with low energy being fired)"
			});
			// The longest description here is still one string; its sentences are not split into
			// separate entries.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Map editor",
				"[BUGS-3054] the map editor no longer recalculates the attack-opportunity-matrix each time you edit the terrain. That calculation can take a long time (especially for a big planet) and is only used for campaign mode. It's calculated when you load your planet so there is no need to calculate it more often than necessary."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"ECM",
				"Fixed an error in the EMC UI where NaN could appear instead of the induced aim point error in metres"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Enemy simulator",
				"Enemy simulator now saves and loads the duration variable correctly (rather than reverting to 60 seconds each time)"
			});
			// Tagged Improvement rather than BugFix even though it carries a bracketed tag; the
			// ChangeType argument alone sets the type.
			base.Add(ChangeType.Improvement, new string[]
			{
				"AI",
				"[BUGS-2870] six axis manoeuvre routine now has 'use velocity instead of forward' off by default. Some players who had this on and wanted it on will now find it has toggled off, sorry about that."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Decorations",
				"[BUGS-3060] Fixed decorations that are placed right on the root position of a dediblade spinner"
			});
			// Two bracketed tags lead this description. The text is passed unchanged, so any tag
			// format is just characters.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Missiles",
				"[BUGS-2896] [BUGS-2921] missiles(particularly H missiles) can no longer detonate on their on hatches/gantries when launching (a problem that happened when too many ejectors were used)"
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Ammo Intakes",
				"[BUGS-2687] the ammo intake UI has been changed so that it now longer alters your camera position or camera mode"
			});
		}
	}
}
