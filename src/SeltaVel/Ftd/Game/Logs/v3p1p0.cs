/*
 * Registers the notes for one release by overriding Adder. Version and ReleaseDate identify it,
 * and Magenta, Pink and Cyan add entries through base.Add. Magenta is written before Pink here,
 * but in C# the order in which overrides are declared has no effect on when they run, which
 * depends only on the caller.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p0 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 0);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 18);
			}
		}

		/// <summary>
		/// Magenta uses ChangeType.I twice: once as a three-pair array and once as a single entry.
		/// Entries of one type need not be gathered into one call.
		/// </summary>
		public override void Magenta()
		{
			// Eight strings, four pairs. Three of them share 'Build mode', and each carries its
			// own copy of the category.
			base.Add(ChangeType.M, new string[]
			{
				"Undo/redo",
				"Undo/redo now works in multiplayer. Every player building on the same construct share one undo/redo list. Only the author of an action can undo/redo it.",
				"Build mode",
				"Area and block group erase now work with mirror",
				"Build mode",
				"Block group erase can now also delete a chunk of blocks of the same type if the selected block is not part of a multi-block system",
				"Build mode",
				"Option to show build marker coordinates on HUD"
			});
			// Six strings, three pairs, all under 'Blocks'.
			base.Add(ChangeType.I, new string[]
			{
				"Blocks",
				"[FTD-586] Replace, repair, and disconnection check now respect placeable faces of the blocks",
				"Blocks",
				"[FTD-586] Changed placeable faces of ACB, ship wheel, fire control computer, drone spawner, blueprint spawner, docking station, repair bot, respawn beacon, gauge block, AI wireless receiver, Lua box, stair, door, and a few other blocks.",
				"Blocks",
				"[FTD-586] Blocks from old blueprints are spared from the strict disconnection check"
			});
			base.Add(ChangeType.I, "Build mode", "Attempting to replace a block when the new block cannot be placed now has no effect. It used to delete the old block without placing a new one.");
			base.Add(ChangeType.N, "Performance", "Air pumps calculation didn't stop when vehicle is frozen. Now fixed.");
		}

		public override void Pink()
		{
			base.Add(ChangeType.I, "Harpoons", "Improved the rendering of missile harpoons so you can now see a sensibly thick cable rather than a constant thickness black line");
			base.Add(ChangeType.I, "Blocks", "Added a 3m sign post and increased the display capacity of the normal sign post");
			base.Add(ChangeType.I, new string[]
			{
				"Physics",
				"'Autosynch transforms' flag has been turned off in the Unity physics engine which should improve performance particularly for vehicles that are very close together, without affecting the simulation much",
				"Fortress",
				"In-play movement speed of a Fortress under AI / player control increased to 3m/s (from 1m/s)"
			});
			base.Add(ChangeType.N, new string[]
			{
				"Drones",
				"Docked motherships and drones will no longer activate their colliders immediately after spawning, they now correctly identify that they are connected by a tractor beam and don't need colliders.",
				"AI",
				"Fortress manoeuvre routine will no longer try to move a fortress if it is within 3m of its waypoint, this is for performance reasons (moving large fortresses can be quite computationally expensive)"
			});
		}

		public override void Cyan()
		{
			base.Add(ChangeType.I, "Missile", "Large 2x2 hatch texture replaced");
			// Ten strings, five pairs, using the categories 'Missile', 'CJE', 'LWC' and 'Steam'
			// exactly as given.
			base.Add(ChangeType.N, new string[]
			{
				"Missile",
				"Harpoon cable width scales width is reduced further from the camera",
				"CJE",
				"Custom jets with both thrust and energy/power output do not use more materials than intended",
				"LWC",
				"Fixed a threading problem possibly causing different priority LWCs/AMCCs controlling the same turret making it twitch and not fire",
				"Steam",
				"Fixed transmissions possibly changing direction instantly when getting a sequence of 0-opposite direction rotation requests",
				"Steam",
				"Fixed a problem causing steam propellers to be considered higher than intended relative to the water level"
			});
		}
	}
}
