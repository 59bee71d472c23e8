/*
 * Registers the notes for one release. Version and ReleaseDate identify it, Pink is overridden
 * with an empty body, and Cyan adds a single array of seventeen 'Warp' pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p3 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 3);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Same value as v3p1p2's ReleaseDate.
				return new DateTime(2020, 12, 7);
			}
		}

		/// <summary>
		/// The empty body means Pink adds nothing for this release. It also skips Adder's own Pink,
		/// since there is no base.Pink() call.
		/// </summary>
		public override void Pink()
		{
		}

		public override void Cyan()
		{
			// Thirty-four strings, seventeen pairs, every category 'Warp'. The numbers, ratios and
			// formulas inside the descriptions are text only and are not evaluated anywhere in
			// this class.
			base.Add(ChangeType.I, new string[]
			{
				"Warp",
				"Warp component weights reduced to 20 for each cubic meter (half of metal)",
				"Warp",
				"Warp component durability up from 300 health/3 armor to 400/4 for each cubic meter",
				"Warp",
				"Warp components are now susceptible to EMP",
				"Warp",
				"Controllers only have rod attachment points in the front",
				"Warp",
				"Controllers and warp terminators now also count as a 1m rod",
				"Warp",
				"Each m of warp rods can store 10000 warp energy and use up to 400 battery energy/s for warp energy creation",
				"Warp",
				"Battery energy:warp energy conversion rate depends on ROD:VEHICLE length ratio",
				"Warp",
				"Maximum warp distance is a function of WARP_ENERGY_AVAILABLE / VEHICLE_MASS",
				"Warp",
				"Target warp distance can be set on the warp controller. Warps will only use the energy necessary for that distance",
				"Warp",
				"Warp drives in a given cardinal direction are grouped, and triggered together",
				"Warp",
				"After a warp the warp drives used must be stabilized before a jump in that direction is possible again",
				"Warp",
				"Warp stabilizers: new components replacing chargers. They determine how much time the warp drive needs after a jump to be available again",
				"Warp",
				"Warp stabilization time is 40s. That's reduced by 15s if stabilizers cover the entire width of the vehicle, and another 15s if they cover the entire height (if the jump was forward/backwards)",
				"Warp",
				"Warping under terrain or into constructs is no longer possible. Longer warps have a higher safety margin before/after other craft",
				"Warp",
				"Vehicles get a push after a warp, force of that push if a function of the warp energy used",
				"Warp",
				"After a warp vehicles get a big IR and sonar detection signature increase. That increase is a function of warp energy used, decays over time",
				"Warp",
				"Warp drives got new tooltips and a standard UI showing cost/volume breakdowns"
			});
		}
	}
}
