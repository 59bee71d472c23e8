/*
 * Registers the notes for one release through Adder overrides. Version and ReleaseDate identify
 * it, and Pink, Cyan and Red add entries with base.Add. Pink interleaves single calls with two
 * arrays, Cyan adds two arrays, and Red adds one 58-pair array followed by a single entry. Each
 * array is a flat run of strings in category, description order, so its length is even and every
 * description sits right after its category.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p2 : Adder
	{
		public override V Version
		{
			get
			{
				// Builds a new V from 3, 1 and 2 on each read.
				return new V(3, 1, 2);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Same value as v3p1p3's ReleaseDate, so these two releases are not told apart by
				// date.
				return new DateTime(2020, 12, 7);
			}
		}

		/// <summary>
		/// Pink makes nine Add calls: seven single entries and two arrays holding 3 and 5 pairs.
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.N, "AI", "[BUGS-2789] Added control module descriptions and fixed out of date tooltips for the manoeuvre hover routine");
			base.Add(ChangeType.I, "AI", "Flag post is no longer part of the AI subsystem- just a free standing block now");
			base.Add(ChangeType.M, new string[]
			{
				"Connections",
				"If you press backspace in build mode you can disable the connection logic and build freely (even in open space away from any other block).",
				"Connections",
				"Connection logic is reapplied if a block is killed by damage",
				"Connections",
				"The disabling of connection logic can be saved/loaded with the vehicle allowing you to continue building on disconnected vehicles over several play sessions or save/loads or play/pulls"
			});
			base.Add(ChangeType.N, "Multiplayer", "Fill operations in multiplayer depended on the orientation of the host camera, not the client trying to do the fill. Fixed now.");
			base.Add(ChangeType.M, "Missiles", "Huge missiles have been added in");
			base.Add(ChangeType.I, "Adventure", "Resource zone radius increased by 100m and growth rate increased by 20");
			base.Add(ChangeType.N, "Planets", "Fixed a map fleet pathfinding issue that occurs after swapping to a planet with a different sized map");
			base.Add(ChangeType.I, "Missiles", "Removed the elevated detection threshhold for M and L missiles. All missiles use the same detection threshold as S missiles now.");
			// Ten strings, five pairs, each under a different category: Autosave, Adventure,
			// Controls, Physics and Missiles.
			base.Add(ChangeType.N, new string[]
			{
				"Autosave",
				"[BUGS-2828] Auto-saves now correctly save the author details (sorry about that)",
				"Adventure",
				"[BUGS-2796] Fixed an issue where players could be accidentally assigned to the chairs of distant enemy vehicles",
				"Controls",
				"[BUGS-866] the binding for toggling the keyboard/mouse build mode (F3) is now properly re-bindable",
				"Physics",
				"[BUGS-1161] continuous-reverse spin blocks now (correctly) has the opposite torque",
				"Missiles",
				"[Steam forum] reloading missiles on playing a vehicle no longer costs materials when it shouldn't"
			});
		}

		public override void Cyan()
		{
			// Ten strings. 'Steam' takes three consecutive pairs, and the category is repeated for
			// each.
			base.Add(ChangeType.N, new string[]
			{
				"APS",
				"Fixed some setups of turreted 0 gunpowder railguns firing twice in 1 frame under AI control",
				"Steam",
				"Fixed some valve setups not properly discovering the full pipe network",
				"Steam",
				"Fixed a pressure loss problem in closed loop systems",
				"Steam",
				"Improved stat over time accuracy",
				"Gridcasts",
				"Fixed another old gridcast problem, mostly noticeable when lasers jump through the firing construct's own blocks without damaging them"
			});
			// Thirty strings make fifteen pairs: Defenses, AI, APS and Steam once each, then six
			// 'Missile' and five 'Laser' descriptions. The 'Summary' description is an ordinary
			// pair under 'Missile', and nothing in the call marks it as different.
			base.Add(ChangeType.I, new string[]
			{
				"Defenses",
				"Munition warners, laser warners, smoke dispensers and signal jammers now aren't AI components and do not need a mainframe connection",
				"AI",
				"Increased AI wireless channel count from 1 empty + 4 usable to 1 + 9",
				"APS",
				"Reduced HEAT/HESH damage against non-structural blocks without a gap before them. Closer to, but still very slightly higher than the total damage against blocks after a gap",
				"Steam",
				"Added ACB control for steam valves",
				"Missile",
				"Harpoon cable thickness scales with missile size",
				"Missile",
				"Target simulators add 1/10 of their signal strength to the missile's passive detection range (sonar only under water, IR/radar only above)",
				"Missile",
				"Target simulator and flare strength scales with surface, instead of volume. Means S decoys are 2x as strong as before, L 1/2",
				"Missile",
				"Target simulator and flare base strength reduced from 2500 to 1600",
				"Missile",
				"Signal processors now reduce decoy strength to 4-40% for all sizes",
				"Missile",
				"Summary: decoys are better for smaller designs, multiple smaller decoys are stronger and missiles without processors are more usable",
				"Laser",
				"Multipurpose laser block got a stats UI, accessible from the Q menu",
				"Laser",
				"If a laser has an output regulator its sliders are at the top of the stats tab",
				"Laser",
				"Laser cavities and transceivers use the multipurpose laser's tooltip",
				"Laser",
				"Laser parts use their multipurpose laser's Q menu stats UI",
				"Laser",
				"Laser optics use their combiner's Q menu stats UI"
			});
		}

		/// <summary>
		/// Red holds the largest array in these files, followed by one single N entry.
		/// </summary>
		public override void Red()
		{
			// 116 strings make 58 pairs: six under 'Decoration', 'tooltip', 'AI' and 'Prefabs',
			// then 52 under 'connections'. 'tooltip' and 'connections' are lowercase here, while
			// Pink uses 'Connections'. The strings are passed exactly as written, so a comparison
			// by exact text sees two distinct categories. Because every one of the 52 lines
			// repeats its category, inserting or removing a block means adding or dropping both of
			// its strings.
			base.Add(ChangeType.I, new string[]
			{
				"Decoration",
				"Changed ammo processor prop cost from 300 to 3.  Collectors are up in arms at the devaluation.",
				"tooltip",
				"Repair tentacle tooltip now no longer mentions player skills.",
				"AI",
				"Changed adjustments so that the max altitude can go to 2000 from 1000.",
				"AI",
				"Changed hover above so that the max altitude can go to 2000 from 1000.",
				"Prefabs",
				"Removed hull prefabs from the build menu as we plan to change how this works.",
				"Prefabs",
				"Added new simple prefabs where appropriate.  Removed some fuel engine examples.",
				"connections",
				"The following connection changes are based on community feedback and a review of that.  Sail Main Block - Changed - Attaches on 4 sides from 3.",
				"connections",
				"Sail Main Block(Square Rig!) - Changed - Attaches on 4 sides from 3.",
				"connections",
				"Switch - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Non - AI bread board - Changed - Attaches on 1 side from 6.",
				"connections",
				"AI bread board - Changed - Attaches on 1 side from 6.",
				"connections",
				"Control terminal - Changed - Attaches on 4 sides from 5.",
				"connections",
				"Wireless camera - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Camera 90 - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Radiator - Changed - Attaches on 6 sides from 5.",
				"connections",
				"Large radiator - Changed - Attaches on 6 sides from 5.",
				"connections",
				"Small steam controller - Changed - Attaches on 1 face.",
				"connections",
				"Medium transmission - Changed - Attaches on 3 faces.",
				"connections",
				"Small crank motor - Changed - Attaches on 3 from 6.",
				"connections",
				"Medium crank motor - Changed - Attaches on 3 from 6.",
				"connections",
				"Large crank motor - Changed - Attaches on 4 from 6.",
				"connections",
				"16 pdr cannon - Changed - Attaches on 4 sides from 1.",
				"connections",
				"32 pdr swivel gun - Changed - Attaches on 4 sides from 1.",
				"connections",
				"Laser - Changed - Attaches on 5 sides from 1.",
				"connections",
				"30mm assault cannon - Changed - Attaches on 2 sides from 1.",
				"connections",
				"Gauge increase corner - Changed - Attaches on 4 sides from 6.",
				"connections",
				"Interface screen - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Ammo ejector - Changed - Attaches on 1 side from 6.",
				"connections",
				"Ammo ejector backwards - Changed - Attaches on 1 side from 6.",
				"connections",
				"Railgun charger - Changed - Attaches on 2 sides from 6.",
				"connections",
				"Ammo controller - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Ammo customizer 4 modules - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Ammo customizer 2 modules - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Ammo customizer 1 module - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Small rail launcher - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Small rail gantry - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Small single rail launcher - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Small single rail gantry - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Medium rail launcher - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Medium rail gantry - Changed - Attaches on 3 sides from 6. ",
				"connections",
				"Large rail launcher - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Large rail gantry - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Invisible gantries - Changed - Attaches on 3 sides from 6.",
				"connections",
				"Laser cutter - Changed - Attaches on 1 side from 6.",
				"connections",
				"LAMS node - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Single input cavity - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Frequency doubler - Changed - Attaches on 2 sides from 6.",
				"connections",
				"Laser destabiliser - Changed - Attaches on 2 sides from 6.",
				"connections",
				"Particle tube terminator - Attaches on 1 side from 6.",
				"connections",
				"Particle tube corner - Changed - Attaches on 4 sides from 6.",
				"connections",
				"Heat decoy - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Radar decoy - Changed - Attaches on 5 sides from 6.",
				"connections",
				"Neon Light - Changed - 5 sides from 6.",
				"connections",
				"Moving light - Changed - 5 sides from 6.",
				"connections",
				"Sign post - Changed - Attaches on 4 sides from 1. I don't think this would do any harm.",
				"connections",
				"Sign post (long) - Changed- Attaches on 4 sides from 1. I don't think this would do any harm.",
				"connections",
				"Text screen - Changed - Attaches on 5 sides from 1.",
				"connections",
				"Warp charger (2m) - Changed - Attaches on 6 from 2."
			});
			// A single N entry under 'Decoration', spelled like the first pair of the array above
			// but added by a separate call.
			base.Add(ChangeType.N, "Decoration", "Changed position of the fuel processor prop.  It was overlapping crystral trays.");
		}
	}
}
