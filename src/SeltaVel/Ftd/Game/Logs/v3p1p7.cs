/*
 * Declares one release's log data: Version, ReleaseDate, a Summary line, and a Pink override that
 * passes three single-pair arrays to the inherited Add, two New and one BugFix. No other colour
 * method is overridden.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p7 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 7);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 1, 27);
			}
		}

		protected override string Summary
		{
			get
			{
				return "Starter fortress for designer added. Tweaks to the 3.1.6 launcher";
			}
		}

		public override void Pink()
		{
			// Escaped quotes keep Spawn-o-matic quoted inside the literal.
			base.Add(ChangeType.New, new string[]
			{
				"Designer",
				"A new starter fortress has been added to replace the old raft. It has a new \"Spawn-o-matic\" spawning console on it for spawning starter vehicles easily."
			});
			base.Add(ChangeType.New, new string[]
			{
				"Launcher screen",
				"Sound effects equalized, scroll speed increased, exit button added."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Commodities",
				"It was possible to waste commodities by gifting them to a vehicle that had no room to accept materials. Fixed now."
			});
		}
	}
}
