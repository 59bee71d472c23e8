/*
 * Registers release 2.8.9 entries through an Adder subclass that overrides all eight colour-named
 * methods. Only Pink and Cyan add entries of their own. The other six just call their base
 * implementations, so they behave as if they were not overridden.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v2p8p9 : Adder
    {
        public override V Version
        {
            get { return new V(2, 8, 9); }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                return new DateTime(2020, 10, 6);
            }
        }

		public override void Pink()
		{
			Add(
				ChangeType.Fixed,
				"Regression",
				"The 'you are here' marker was not displaying correctly on the map",
				"Music",
				"Fixed the broken fade out on music tracks",
				"Music",
				"The 'next song' button works correctly now",
				"AI",
				"[BUGS-2603] Ai transmitters will disconnect correctly when changing channel now",
				"Regression",
				"Fixed a breadboard maths evaluator where default expression 'a * b' would not be saved correctly",
				"AI",
				"Fixed a number of issues with the plug and play AI cards, including their difficulty connecting when placed.");
			// Per the text, from a difficulty of 20 a red or green gate moves it to 15 or 25, and
			// a blue gate moves it to 35.
			Add(ChangeType.Improved, "Adventure",
				"Adventure mode difficulties now jump up or down by 5 with each red/green gate and up by 15 for a blue gate.");
		}

		public override void Green()
		{
			// Calling base keeps whatever Adder does for this method. Removing the call would
			// leave an empty override that skips that behaviour.
			base.Green();
		}

		public override void Black()
		{
			base.Black();
		}

		public override void Magenta()
		{
			base.Magenta();
		}

		public override void Yellow()
		{
			base.Yellow();
		}

		public override void Cyan()
		{
			// The blank line after ChangeType.NewSmall only separates the type from the pairs.
			// Four NewSmall pairs follow, and the Improved and Fixed entries come in separate
			// calls below.
			Add(
				ChangeType.NewSmall,
				
				"Weapon sync",
				"Weapons now hold fire for 2 seconds when they are put into play",
				"UI",
				"Custom jets, dediblades and all powered propulsion now have the same cost/volume over time breakdowns fuel engines use",
				"UI",
				"Stat tab for all weapons now has the same cost/volume over time breakdowns fuel engines use",
				"Laser",
				"Lasers can now destroy more than 20 blocks in 1 hit. Laser performance hit slightly reduced"
			);
			Add(
				ChangeType.Improved,
				"APS",
				"Low caliber kinetic damage boost reduced from (500 / MAX(CALIBER, 125)) ^ 0.25 to (500 / MAX(CALIBER, 100)) ^ 0.15");
			Add(
				ChangeType.Fixed,
				"Missile",
				"Fixed a problem with missiles spawning theie frag/HEAT payload in wrong places",
				"CIWS",
				"Fixed a problem causing CIWS shells triggering their HE/flak payload in wrong positions on direct hits");

		}

		public override void Red()
		{
			base.Red();
		}

		public override void Gold()
		{
			base.Gold();
		}
	}
}
