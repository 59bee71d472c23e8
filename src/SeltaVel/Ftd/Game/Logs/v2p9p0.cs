/*
 * Registers release 2.9.0 entries through an Adder subclass. Pink, Green and Cyan add entries,
 * while Black, Magenta, Yellow, Red and Gold only call their base implementations. Each Add call
 * takes a ChangeType and then category/description pairs, often written several to a line here.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v2p9p0 : Adder
    {
        public override V Version
        {
            get { return new V(2, 9, 0); }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                return new DateTime(2020, 10, 9);
            }
        }

		public override void Pink()
		{
			// Two Improved pairs packed onto one line; the line layout has no effect on the
			// arguments.
			Add(ChangeType.Improved, "Steamworks", "Upgraded to Steamworks version 1.48 and brought the Steamworks.Net wrapper inside the FTD codebase- will refresh the Steam workshop UIs soon.",  "UI", "The debriefing screen (mission won/failed) has been updated");
			// Nine Fixed pairs. Category case is not uniform: "regression" is used here and
			// "Regression" in other releases, and nothing in this code normalises them.
			Add(ChangeType.Fixed, "regression", "Player team on Neter Land Designer now has infinite materials again, a bug reset it to 1000 materials", "UI",
				"The join our discord button now actually does something", "Blocks",
				"The resource gatherer / oil drill now check against wave height not mean sea level",
                "regression",
				"Music player exception spam hopefully fixed now",
				"Multiplayer",
				"Lobby now shows the victory/failure options on the Rules tab as it should.",
				"UI",
				"Factions 'not present in instance' are no longer shown on diplomacy interfaces'",
				"Multiplayer",
				"Loading an adventure mode/campaign save will no longer incorrectly adjust team commodity level",
				"Multiplayer",
				"Host's setting for team selection mode is now saved, and defaults to host->client->auto",
				"regression",
				"Fixed the rotation of turrets on clients in multiplayer"
				);
			// A single NewSmall pair in its own call, because its ChangeType differs from the
			// calls above.
			Add(ChangeType.NewSmall, "Multiplayer", "For simplicity we have added a blueprint transfer interface to the strategy tab selection of player made designs. So you can transfer and select in the same interface.");
		}

		public override void Green()
		{
			// Green adds one Fixed pair.
			Add(
				ChangeType.Fixed,
				"AI",
				"Target prioritisation now use the real firepower for weapons, it's not just counting weapons anymore (all weapon types, armor cost percent and nukes -as melee- have been added) [BUGS-2368]");
		}

		public override void Black()
		{
			// Only forwards to the base method, like the Magenta, Yellow, Red and Gold overrides
			// below.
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
			// Three Fixed pairs. The last has its category and description on one line.
			Add(
				ChangeType.Fixed,
				
				"APS",
				"Fixed unfused APS shell explosion visuals spawning in the wrong place on a mainconstruct hit",
                "APS",
				"Fixed unfused APS shell explosions possibly spawning in the wrong place on a subconstruct hit",
			    "UI","Weapon sync tab label fields are wider"
				);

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
