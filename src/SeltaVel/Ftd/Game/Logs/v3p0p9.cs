/*
 * Registers the notes for one release through Adder overrides. Version and ReleaseDate identify
 * it, Pink and Cyan add several arrays of category/description pairs alongside single entries, and
 * Green adds one single entry. Strings are built inline at each call, and no state is kept between
 * the overrides.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p0p9 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 0, 9);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 17);
			}
		}

		public override void Pink()
		{
			// Ten strings, five pairs. 'Performance' appears three times in a row, once for each
			// of its descriptions.
			base.Add(ChangeType.M, new string[]
			{
				"Autosave",
				"Added a lot of customisation for the blueprint autosave feature (in the misc tab of the options menu)",
				"Performance",
				"Multi-threaded the munition warning code",
				"Performance",
				"Multi-threaded the missile guidance, seeking and water level checking code",
				"Performance",
				"Removed many sources of excess 'garbage' creation (FTD should perform garbage collection less often (pause less often during play))",
				"Adventure",
				"Changed the warp gate visual effect"
			});
			// Pink mixes forms: one M array, then two single entries of different types.
			base.Add(ChangeType.N, "Pathfinding", "Sea/land surface pathfinding and collision avoidance bug fixes and optimisations");
			// The only call in this file that uses ChangeType.X. It takes the same type, category,
			// description form as the other single calls.
			base.Add(ChangeType.X, "UI", "Removed the 'more'/'less' complexity toggle from the inventory as feedback has always suggested it's doing more harm than good");
		}

		/// <summary>
		/// Cyan adds three arrays holding 4 + 18 + 3 = 25 pairs.
		/// </summary>
		public override void Cyan()
		{
			// Eight strings, four 'Steam' pairs, all of type M.
			base.Add(ChangeType.M, new string[]
			{
				"Steam",
				"S and M pistons now have arrows marking their in- and outputs",
				"Steam",
				"L pistons got a second output port on the opposite side of the input, arrows not show port directions. L pistons renamed to Large serial pistons.",
				"Steam",
				"New L piston variant: parallel piston. Has an input-output pair on both sides, parallel pistons placed next to each other share their in- and outputs",
				"Steam",
				"L turbines added: generators 5x5x1, bodies 5x5x2, maximum throughput 30K steam/s. Efficiency stats match M turbines with the same blade count"
			});
			// Thirty-six strings make eighteen pairs, grouped in runs of Laser (2), Steam (8),
			// Missile (3), APS (3) and CIWS (2). The runs are only neighbouring strings, so moving
			// an entry means moving its category and description together.
			base.Add(ChangeType.I, new string[]
			{
				"Laser",
				"Laser cutters now damage CRAM shells",
				"Laser",
				"Laser cutter armor up from 10 to 40",
				"Steam",
				"Crank motor braking force doubled",
				"Steam",
				"L piston and crank generator armor up from 20 to 30",
				"Steam",
				"L gearbox armor up from 20 to 40, health from 1200 to 2000",
				"Steam",
				"L crankshaft, wheel, transmission and axis shift armor up from 20 to 40",
				"Steam",
				"Turbine body costs up from 10 to 20 mat/volume. Means long turbines are ~10% more expensive for 10 minutes (not counting battle damage)",
				"Steam",
				"Boilers can connect directly to pistons",
				"Steam",
				"Boilers can connect directly to turbines",
				"Steam",
				"Transmissions and propellers can connect directly to cranks and axis shift gears",
				"Missile",
				"Ballast tank now has the same free volume 1-turn does (so torpedos have a lower 'mandatory' part count)",
				"Missile",
				"Torpedo sonar and torpedo propeller health up to 50% of a reinforced body. A slight boost for torpedos since they can't use bodies well and are easy to fish for with CIWS",
				"Missile",
				"Interceptor damage slightly up (~7.6% for S, ~11% for M)",
				"APS",
				"The time it takes for barrels to reach full length after firing is capped at 0.5s",
				"APS",
				"Muzzle flash size reduced to ~80%",
				"APS",
				"APS shell splash size reduced",
				"CIWS",
				"Fixed a low prio LWC and a high prio AMCC controlling the same weapon interfering with each other",
				"CIWS",
				"Fixed LWC causing AMCC controlling the same weapon to ignore maximum range restriction"
			});
			// Six strings, three pairs, under 'Steam' twice and 'APS' once.
			base.Add(ChangeType.N, new string[]
			{
				"Steam",
				"Crank generator adds and displays the correct flat kinetic loss",
				"Steam",
				"Turbines do not keep the last minor fractions of the kinetic energy almost indefinitely",
				"APS",
				"Fixed an issue with cooling not being fully utilized at very high rates of fire"
			});
		}

		/// <summary>
		/// Green is a single M entry in the one-pair form.
		/// </summary>
		public override void Green()
		{
			base.Add(ChangeType.M, "Performance", "It is now possible to automatically regulate the number of particles");
		}
	}
}
