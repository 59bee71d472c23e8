/*
 * Registers the entries for release 2.8.6 by subclassing Adder. Version and ReleaseDate build new
 * values on every read. The Pink and Gold overrides each pass a ChangeType to Add, followed by
 * alternating category and description strings.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p8p6 : Adder
	{
		public override V Version
		{
			// A new V is constructed on every read of the property rather than stored in a field.
			get { return new V(2, 8, 6); }
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 8, 28);
			}
		}

		public override void Pink()
		{
			// One call carries three category/description pairs under a single ChangeType, so all
			// three entries share the Improved classification.
			Add(
				ChangeType.Improved,
				"Campaign",
				"In campaign mode territory ownership allows you to 'deactivate' resource zones. The more territory you own, the more you can deactivate. When you deactivate a zone, 70% of the growth and replenishment of the zone is spread across your other zones. This reduces the logistical burden on the player as the progress through the campaign continues, and allows different players to play in different ways. Deactivated zones dump their 'reserve' (back into the replenishment pool).",
				"Blocks",
				"Ammo barrel explosions were bugged to be too small in v2.8.5, now appropriate again",
				"ACB",
				"Ammo and fuel maximum and quantity conditions on pre 2.8.6 ACBs have been auto-migrated to the material maximum and quantity conditions. The ammo and fuel maximum and quantity conditions now consider the material-as-ammo and material-as-fuel access variables instead."
			);
		}

		public override void Gold()
		{
            // Two separate Add calls are needed here because the entries use different ChangeType
            // values, and each call takes only one.
            Add(
                ChangeType.Improved,
                "Detection",
                "A 10-tracker-per-type-per-target limit has been reinstated in two-per-target mode. You really shouldn't need more trackers than that, and it is a failsafe against bugs in the assignment logic.");
			Add(
				ChangeType.Fixed,
				"PAC",
				"PAC melee chalkboards will continue to update when the beam is inactive, allowing using the chalkboard to activate the beam.");
		}
	}
}
