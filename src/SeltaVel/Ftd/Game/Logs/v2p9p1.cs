/*
 * Records one release's change notes by overriding Adder's colour-named hooks. Each hook that has
 * notes calls base.Add once per group, passing a ChangeType and a string array that alternates a
 * short heading with the sentence it labels, so every array has an even length. Version and
 * ReleaseDate identify the release and are built fresh on every read. Four of the eight hooks have
 * empty bodies, so calling them adds nothing and Adder's own version of that hook is not run. No
 * state is kept here; every entry goes through base.Add.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p9p1 : Adder
	{
		public override V Version
		{
			get
			{
				// A new V is built from the three numbers on every read, so callers never share
				// one instance.
				return new V(2, 9, 1);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Only year, month and day are given, so the time part is midnight and the
				// DateTimeKind is Unspecified.
				return new DateTime(2020, 10, 10);
			}
		}

		public override void Pink()
		{
			// This call and the next both pass bugfix as separate groups, each array holding
			// heading/text pairs; this one has three pairs, so six strings.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Multiplayer",
				"Fixed Rattle Boyale multiplayer map as LH had a broken starting vehicle",
				"Multiplayer",
				"Spawning of resource zones in adventure mode is now synched over network-sorry about that!",
				"Rendering",
				"Fixed a unity rendering glitch that was causing low frame rates when lights and explosions mixed"
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"Workshop",
				"Fixed a bug where entering the Vehicle Workshop would re-activate Steam cloud for FTD. You should probably disable Steamcloud for FTD as it can cause issues.",
				"Workshop",
				"Fixed the loading of very legacy workshop entries. They should pretty much load OK now, but don\u0027t expect them to be too functional"
			});
			// The two change groups come after the two bugfix groups, and a heading may repeat
			// within one array, as Workshop does here and in the next call.
			base.Add(ChangeType.change, new string[]
			{
				"Workshop",
				"Revamped the steam workshop for vehicle blueprints.",
				"Lighting",
				"Lighting blocks now use low resolution shadows and per vertex lighting. Explosions have smaller lighting radii and use per vertex lighting. The sun now uses per vertex lighting. This is to improve performance."
			});
			base.Add(ChangeType.change, new string[]
			{
				"Workshop",
				"Added the option to in the workshop UI spawn a workshop blueprint item into designer, where you can view it and save it as you wish",
				"Workshop",
				"Added the ability to change item name, description and tags of a workshop item",
				"Workshop",
				"Made it essential that a screenshot is present before the blueprint can be submitted to the workshop"
			});
		}

		public override void Cyan()
		{
			// A single change group of 22 pairs (44 strings): 10 Simple weapons, 3 Turrets, 2
			// Sails, 4 Projectile armor, 2 APS module count and 1 UI. When editing, add or remove
			// a heading together with its text, or every later heading and text swap places in the
			// alternation.
			base.Add(ChangeType.change, new string[]
			{
				"Simple weapons",
				"Armor of casemated guns up from 30 to 50",
				"Simple weapons",
				"Armor of modern guns with a gunshield up from 25-30 to 40",
				"Simple weapons",
				"Armor of modern guns without a gunshield up from 20-25 to 30",
				"Simple weapons",
				"Armor of age os sail guns up from 10 to 15",
				"Simple weapons",
				"Armor of revolving blast gun up from 15 to 20",
				"Simple weapons",
				"Armor of simple laser up from 10 to 20",
				"Simple weapons",
				"Armor of ram up from 20 to 40",
				"Simple weapons",
				"Cost of 50mm AA gun down from 200 to 150, AP up from 5 to 6",
				"Simple weapons",
				"Damage of 30mm assault cannon up from 250 to 300, shell velocity from 250 to 450",
				"Simple weapons",
				"Shell velocity of 60mm auto cannon up from 300 to 500",
				"Turrets",
				"All turret and piston blocks have 50 armor, up from 12 for pistons and 25-35 for turrets",
				"Turrets",
				"All 1x1x1m turrets and pistons have 800 health (up from 400 for piston, 500 for elevation only turret)",
				"Turrets",
				"2m piston health up from 800 to 1600",
				"Sails",
				"Sails are now affected by air density",
				"Sails",
				"Sails now have a soft speed limit of 50m/s",
				"Projectile armor",
				"All projectiles have 20 armor, instead of 1",
				"Projectile armor",
				"Laser AP without frequency doublers is now 20/30 for pulsed/continuous. AP bonus of a frequency doubler with 1 pump is 180/270, instead of 200/300",
				"Projectile armor",
				"Missile interceptors now have 20 AP",
				"Projectile armor",
				"Explosions do their full nominal damage to missiles/CRAM shells within their radius. Doing damage to a projectile no longer reduces the explosion\u0027s strength",
				"APS module count",
				"Maximum module count of APS shells capped at 20. Customizer parts that would get above this won\u0027t connect",
				"APS module count",
				"Beltfeed modifier scaling changed from 0.75 * DIAMETER_IN_M ^ 0.4 to 0.75 * DIAMETER_IN_M ^ 0.45. Paired with module count cap means optimal low cal beltfeeders fire significantly faster",
				"UI",
				"Various UI improvements"
			});
			// In Cyan the bugfix group follows the change group, the reverse of the order used in
			// Pink.
			base.Add(ChangeType.bugfix, new string[]
			{
				"APS",
				"Ammo intakes attached directly to a firing piece can always load a shell if there is space for it, no need to wait for the intake time",
				"APS",
				"Fixed a problem causing explosions from shells clipping through slopes/triangles and similar structural blocks on subconstructs",
				"CRAM",
				"Fixed CRAM barrels sometimes not extending back to 100% length after reloading"
			});
		}

		/// <summary>
		/// Empty override: calling Black adds no entries, and because base is not called, whatever
		/// Adder's Black does is skipped as well.
		/// </summary>
		public override void Black()
		{
		}

		/// <summary>
		/// Same as Black: no entries, and the base hook is not called.
		/// </summary>
		public override void Magenta()
		{
		}

		public override void Red()
		{
			// Three bugfix pairs, each under a different heading.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Wheels",
				"Fixed costs and hp of 1m wide wheels and mock wheels.",
				"CJE",
				"Changed cost of connectors from 800 to 20, 800 was an unintentional value.",
				"Shard cannon",
				"Fixed collider to better match the model."
			});
		}

		/// <summary>
		/// Empty override, so Gold adds nothing and does not reach Adder's Gold.
		/// </summary>
		public override void Gold()
		{
		}

		public override void Green()
		{
			// Green sends a bugfix group of two pairs, then an add group whose array holds one
			// pair, that is two strings.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Video block",
				"Better MP synchronization when selecting a new camera",
				"ACB",
				"The GPID \u0027set to\u0027 action will now be loaded correctly [BUGS-2612]"
			});
			base.Add(ChangeType.add, new string[]
			{
				"Performance",
				"There\u0027s now a per-light \u0027shadows\u0027 option, by default all lights will not cast any shadows, and it can be activated per-light (each light casting a shadow will greatly reduce the FPS)"
			});
		}

		/// <summary>
		/// Empty override; Yellow adds nothing and the base hook is not run.
		/// </summary>
		public override void Yellow()
		{
		}
	}
}
