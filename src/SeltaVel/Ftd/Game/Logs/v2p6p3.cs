/*
 * Supplies the change entries for another release: Version and ReleaseDate identify it, and only
 * Pink and Cyan are overridden, each passing label and description pairs to the inherited Add
 * together with a ChangeType.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p6p3 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(2, 6, 3);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Built from year, month and day only, so the DateTime has a midnight time of day.
				return new DateTime(2020, 5, 7);
			}
		}

		/// <summary>
		/// Fixes first, then one added feature. Regressions is just another label string, with no
		/// special handling here.
		/// </summary>
		public override void Pink()
		{
			Add(ChangeType.FixBugs, new string[]
			{
				"Resources",
				"Transit fleets now ignore altitude offset when considering the supply range",
				"Wheels",
				"Reduced the computational complexity of seeing if wheels are touching other vehicles",
				"UI",
				"Resource levels on map shown with commas to separate thousands, millions, etc",
				"Campaign",
				"[BUGS-2120] Fixed a bug in campaign saving that could hang the game indefinitely",
				"UI",
				"Fixed the power tab of the construct info UI to show electric engines properly",
				"ACB",
				"[BUGS-2139] fixed an odd bug with ACBs and opening shutting doors",
				"Regressions",
				"[BUGS-2155] Release valve pressure change UI not showing up",
				"APS",
				"[BUGS-2101] 250mm shells can now sit side by side in clips, (previously only worked for shells smaller than 250mm)"
			});
			Add(ChangeType.AddNewFeature, new string[]
			{
				"Blocks",
				"Material gatherer now warns (orange glow and tooltip text) when no material storage capacity exists on vehicle"
			});
		}

		/// <summary>
		/// A single fix batch of two fuel engine pairs.
		/// </summary>
		public override void Cyan()
		{
			Add(ChangeType.FixBugs, new string[]
			{
				"Fuel engines",
				"Fixed dips and spikes in fuel engine graphs at specific loads",
				"Fuel engines",
				"Fixed various issues with fuel engines using turbos sometimes not getting their full outputs after being loaded/changed"
			});
		}
	}
}
