/*
 * Registers the notes for one release. Version and ReleaseDate identify it, and Pink, Yellow and
 * Green hand entries to base.Add, either as one category/description pair or as an array of such
 * pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p0p8 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 0, 8);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Same value as v3p0p7's ReleaseDate.
				return new DateTime(2020, 11, 9);
			}
		}

		public override void Pink()
		{
			// Six strings, three pairs. 'Multiplayer' is written twice because each description
			// needs its own category right before it.
			base.Add(ChangeType.N, new string[]
			{
				"Multiplayer",
				"Board section capture progress now properly loads in a multiplayer campaign",
				"Multiplayer",
				"The performance of the player in previous battles now correctly loads in a multiplayer campaign (helps to tune the difficulty)",
				"Adventure",
				"Fixed a UI bug if you move beyond the usual limits of the Neter map in adventure mode"
			});
			base.Add(ChangeType.M, "Autosave", "Added an auto-save feature that runs in designer and multi-player designer. This will save many time tagged versions of your vehicle.");
			base.Add(ChangeType.I, new string[]
			{
				"UI",
				"Adjusted the UI so that tables are generally displayed with equally spaced columns",
				"UI",
				"Tweaked the names of some missile components to be more consistent with their use of capitalization, and a bit shorter"
			});
		}

		/// <summary>
		/// Yellow is overridden here with a single N entry in the one-pair form.
		/// </summary>
		public override void Yellow()
		{
			base.Add(ChangeType.N, "Campaign", "Fixed various situations where the campaign AI would break if a fleet died at the wrong moment");
		}

		public override void Green()
		{
			base.Add(ChangeType.I, "Special effects", "Better muzzle flash for the simple weapons");
			// Four strings, two pairs, under 'Missiles' and 'Painting'.
			base.Add(ChangeType.N, new string[]
			{
				"Missiles",
				"The 'thrust before locking' parameter is now saved/loaded correctly in missile's blueprints [BUGS-2583]",
				"Painting",
				"Fleet color now updated correctly for all blocks (it wasn't working for such as mantlets or pistons) [BUGS-2249]"
			});
		}
	}
}
