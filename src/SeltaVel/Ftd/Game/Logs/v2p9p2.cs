/*
 * Registers release 2.9.2 entries through an Adder subclass. Pink, Cyan, Red and Gold add entries.
 * Black, Magenta, Green and Yellow are overridden with empty bodies, so unlike the base-calling
 * overrides in the neighbouring releases they never run the Adder implementation. Each Add call
 * takes a ChangeType and then category/description pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v2p9p2 : Adder
    {
        public override V Version
        {
            get { return new V(2, 9, 2); }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                return new DateTime(2020, 10, 15);
            }
        }

		public override void Pink()
		{
			Add(ChangeType.Improved, "Workshop", "Updated the planet and mod workshop interfaces for easier uploading and downloading of planets and mods");
			// Two Fixed pairs split unevenly across lines. The pairing follows argument position,
			// not line breaks.
			Add(ChangeType.Fixed, "Regression", 
				"Fixed a bug where lasers would crash client machines", "Multiplayer", "Locked the game world origin for multiplayer maps (not adventure/campaign) so that host and clients don't end up too far from the origin (which creates graphics issues)");
		}

		public override void Cyan()
		{
			// Seven APS pairs. Per the text, a shell with a 3 second reload needs at least 2 * 3 =
			// 6 seconds after its last shot before a beltfeeder returns to firing, and muzzle
			// brake costs double (20 to 40, 40 to 80).
			Add(
				ChangeType.Improved,
				
				"APS",
				"Beltfeeder minimum reload delay down to 1 sec",
				"APS",
				"Beltfeeders need at least a 2 x SHELL_RELOAD_TIME delay after the last shot before switching from loading to firing cycle again",
				"APS",
				"Beltfeeder loading cycle tooltip accounts for intakes being almost always ready when the cycle starts (so displayed cycle time is shorter)",
				"APS",
				"Muzzle brakes increase inaccuracy by 5%, instead of reducing shell speed by 5%",
				"APS",
				"Muzzle brake and bore evacuator armor up from 40 to 50",
				"APS",
				"Muzzle brake cost up from 20/40 to 40/80 for the 1/2m variants",
				"APS",
				"Bore evacuator cost up from 30 to 40"
				);
			// Six Fixed pairs covering cannons, lasers, nukes and propellers.
			Add(
				ChangeType.Fixed,
				
				"APS",
				"Fixed a problem causing cannons to damage their own barrels",
				"APS",
				"Performance of aiming/barrel handling logic improved",
				"APS",
				"Cannon controller by multiple LWCs still obeys the fire rate limit",
				"Lasers",
				"Laser couplers now clear up sides that do not have any connections to cavities/doublers/destabilizers",
				"Nuke",
				"Tactical nukes on subconstructs now do their explosion damage in the right location",
				"Propellers",
				"Propellers currently spinning backwards no longer instantly provide a forward force when target thrust changes towards the forward direction"
			);

		}

		/// <summary>
		/// Empty override: nothing is added for this method and the base method is not called.
		/// </summary>
		public override void Black()
		{
		}

		public override void Magenta()
		{
		}

		public override void Red()
		{
			// Red adds one Fixed pair.
			Add(ChangeType.Fixed, "Neter", "Fixed starting resource values in land and multiplayer designers.");
		}

		public override void Gold()
		{
			// Two Improved pairs on one line, followed by a separate Fixed call because the
			// ChangeType differs.
			Add(ChangeType.Improved, "Detection", "Missile/projectile warnings are now shared among mainframes. This mainly affects CIWS and projectile avoidance routines; LAMS/interceptors/ACBs already checked all mainframes. Mainframe parameters removed from Lua functions dealing with missile warnings; the old invocations will continue to work, but will access the global pool.", "AI", "Added a number of inputs to the projectile avoidance routine, particularly bearing, closing velocity, and closest approach/deviation from intercept course");
			Add(ChangeType.Fixed, "Detection", "Tracker assignment mode now saves correctly");
		}

		/// <summary>
		/// Empty like Black and Magenta, so any base behaviour for Green is skipped.
		/// </summary>
		public override void Green()
		{
		}

		public override void Yellow()
		{
		}

	}
}
