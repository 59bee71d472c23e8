/*
 * Supplies one release's log entries through Adder overrides. ReleaseDate returns the same date as
 * v3p1p7, so only Version tells these two releases apart. Pink makes eight Add calls with one
 * label/description pair each, and Red makes two more; every array keeps the label-then-text
 * layout.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p8 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 8);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Matches v3p1p7's date exactly, so anything ordering releases by date alone would
				// see a tie here.
				return new DateTime(2021, 1, 27);
			}
		}

		protected override string Summary
		{
			get
			{
				return "Fixes to wheel physics isssues, and other 3.1.6 issues";
			}
		}

		public override void Pink()
		{
			// This call and the seven after it each pass exactly one pair, so every entry is
			// tagged with its own ChangeType independently.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Modding",
				"Subobjects (turrets/spinners) can now define an 'active block' in the modding menu to make it easier to spawn the correct active block"
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Launcher screen",
				"Launcher screen now displays in windowed mode"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Spawn-o-matic",
				"[BUGS-2979] Issues with Spawn-o-matic blueprint spawn ownership tags fixed"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Decorations",
				"[BUGS-2984] it's no longer possible to shift decoration tether points so that a single point has more than the limit of 32 that is currently supported."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"AI",
				"[BUGS-2988] Fixed issue in the roll angle used by hover maneouvre when rolling to point broadsides down/up at the target vehicle"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Wheels",
				"Fixed jumping in wheels when the origin of the game world resets"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Code",
				"Fixed an issue with main thread callbacks not executing until the next frame which affected projectile follow camera"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"CJE",
				"[BUGS-2985] (regression from 3.1.6) Issue with positioning of CJE particle effects"
			});
		}

		public override void Red()
		{
			// Red's two calls use different ChangeTypes, Improvement and then BugFix, so they
			// cannot share one array.
			base.Add(ChangeType.Improvement, new string[]
			{
				"Fuel Pipe",
				"AC changed from 5 to 40 on fuel hull pipe to match steam hull pipe.  Both priced to 40."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Ducts",
				"Some ducts were incorrectly set to be drag blockers."
			});
		}
	}
}
