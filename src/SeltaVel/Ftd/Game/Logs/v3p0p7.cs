/*
 * Registers the change notes for one release by overriding members of Adder. Version and
 * ReleaseDate identify the release, and Pink, Green and Cyan each push entries through base.Add.
 * An entry is given either as a change type with one category and one description, or as a change
 * type with a string array laid out as category, description, category, description. No fields are
 * kept, so every call builds its strings and values afresh.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p0p7 : Adder
	{
		/// <summary>
		/// Builds a new V from 3, 0 and 7 on each read; nothing is cached between reads.
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 0, 7);
			}
		}

		/// <summary>
		/// Returns the same value as v3p0p8's ReleaseDate, so the date alone does not tell these
		/// two releases apart.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 9);
			}
		}

		/// <summary>
		/// The calls use base.Add, so they reach Adder's Add even if some subclass overrides Add.
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.N, "Adventure", "There is a limit on the maximum volume of enemy units that will spawn simultaneously in adventure mode.");
			// Eight strings make four category/description pairs. The category is repeated before
			// every description, even when neighbours share 'Blocks', which keeps the array length
			// even.
			base.Add(ChangeType.N, new string[]
			{
				"Blocks",
				"Engine crank shaft block can now be placed either way around",
				"Blocks",
				"It's now a bit easier to see which way around the electric engine should be placed",
				"Building",
				"The markers showing connection points no longer disappear when you zoom all the way in",
				"Steam",
				"The piston sounds of the steam engine are now at the correct Hz"
			});
			// Four strings, two pairs, one under 'Missiles' and one under 'Map'.
			base.Add(ChangeType.I, new string[]
			{
				"Missiles",
				"Missile trails are less colorful and more realistic",
				"Map",
				"UI markers showing how to capture/defend territory is now only shown when a fleet is selected"
			});
			base.Add(ChangeType.N, "Blueprints", "Fixed a very uncommon issue causing some old blueprints not to load");
		}

		/// <summary>
		/// Green makes two calls: one single entry, then a four-string array holding two 'Special
		/// effects' pairs.
		/// </summary>
		public override void Green()
		{
			base.Add(ChangeType.I, "Weapons", "The material-limitation preventing to fire when there's not enough material/energy is now preventing to reload for APS, CRAM, missile and simple weapons (they can now fire despite the limitation if they are already reloaded)");
			base.Add(ChangeType.N, new string[]
			{
				"Special effects",
				"Smoke generator will not switch to 'fire' mode anymore when using Shift+P or being repaired [BUGS-2720]",
				"Special effects",
				"Missile's smoke now working fine"
			});
		}

		/// <summary>
		/// Cyan adds three arrays, M then N then I, holding 2 + 8 + 5 = 15 pairs in all.
		/// </summary>
		public override void Cyan()
		{
			base.Add(ChangeType.M, new string[]
			{
				"Steam",
				"New setting for steam valves: close on breach. When enabled they shut down if either of their sides has a non-vent steam exhaust",
				"Steam",
				"New setting for gearboxes: RPM limit"
			});
			// Sixteen strings, all under 'Steam', give eight pairs. Removing a single string would
			// shift every later item out of its category or description position.
			base.Add(ChangeType.N, new string[]
			{
				"Steam",
				"Fixed transmission outputs having a flat kinetic loss on top of the one scaling by their speed",
				"Steam",
				"Fixed blocked steam propellers not getting their efficiency reduced accordingly",
				"Steam",
				"Steam jets can now connect anywhere pipes can",
				"Steam",
				"Valves now correctly show and track their output when they are connected to plain pipes with exhausts",
				"Steam",
				"Fixed an inaccuracy causing multiple boilers attached to the same pipe section outputting more than 1000 steam for 1 material burned",
				"Steam",
				"Fixed some vent and valve setups causing steam usage to go down",
				"Steam",
				"Propellers and transmissions only connect to matching sized cranks",
				"Steam",
				"Fixed gearbox max power display jumping around under variable load (calculation now runs on the same thread as power generation)"
			});
			// Ten strings, five pairs. The figures inside these descriptions are display text
			// only, and nothing in this class reads them.
			base.Add(ChangeType.I, new string[]
			{
				"Steam",
				"Transmission motors renamed to crank motors",
				"Steam",
				"Steam jet maximum thrust up to 10000, maximum steam use to 5000/s, cost to 1000",
				"Steam",
				"Gearbox flat kinetic loss reduced to half. Lower piston count engines are slightly better",
				"Steam",
				"Crank generator RPM-based kinetic loss reduced to 1/3. Crank generator gets a flat kinetic loss, crank wheel RPM-based kinetic loss increased. At low speeds multiple generators do not increase e",
				"Steam",
				"Large turbine kinetic loss down by 10%, small turbine loss up by 20%. Minor output change mostly affecting long turbines, large ones get a slightly bigger boost to compensate for being harder to fit"
			});
		}
	}
}
