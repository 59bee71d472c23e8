/*
 * Records one release's change notes through Adder's Pink and Red hooks, each calling base.Add
 * with a ChangeType and an array that alternates heading and text. Version and ReleaseDate return
 * freshly built values on each read.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.0 auto-generated on 1/11/2020 15:37:36
	/// </summary>
	public class v3p0p0 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				// A new V is built on every read.
				return new V(3, 0, 0);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// Only the day is given, so the time part is midnight.
				return new DateTime(2020, 10, 27);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// Eight bugfix pairs (16 strings) with the headings interleaved rather than grouped:
			// Achievements, AI, Achievements, then three Multiplayer and two Campaign.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Achievements",
				"Fixed the achievement for declaring war on an ally",
				"AI",
				"The empty manoeuvre routine no longer bothers to check for \u0027out of control\u0027 state",
				"Achievements",
				"Fixed the Oynx watch HQ achievement for QfN",
				"Multiplayer",
				"Fixed an AI exception on clients in multiplayer",
				"Multiplayer",
				"Players who are not in an adventure mode (beta_test only) session have their previously saved positions wiped (when saving) so they don\u0027t end up spawning in the middle of no-where should they join a future session",
				"Multiplayer",
				"A number of adventure mode (beta_test only) issues fixed that resulted in clients not spawning properly or receiving incorrect data",
				"Campaign",
				"AI scuttling rules for distance now only take effect if the unit is moving away from all of your units at at least 5 m/s",
				"Campaign",
				"Capturing a board section now takes 10 minutes (1 minute at x10 speed), this gives the AI more time to respond."
			});
			// A change group with one pair; the next call is also change but is kept as a separate
			// group.
			base.Add(ChangeType.change, new string[]
			{
				"Strategic AI",
				"Strategic AI now uses a finer pathfinding grid- all custom campaigns must recalculate the grid in the \u0027garrison\u0027 tab of the map editor"
			});
			// Two change pairs, both under Manuals.
			base.Add(ChangeType.change, new string[]
			{
				"Manuals",
				"Many updates and tweaks to the in-game manuals and how they are displayed",
				"Manuals",
				"The manuals are more usefully integrated into the inventory now"
			});
			// Pink ends with an add group of three Tutorials pairs.
			base.Add(ChangeType.add, new string[]
			{
				"Tutorials",
				"Building tutorials are now better at figuring out whether a placement is functionally equivalent to the recommended placement, and allowing it",
				"Tutorials",
				"The tactical control tutorial now has a voice over",
				"Tutorials",
				"The rotation instructions in the building tutorials have been tweaked to be a bit more clear"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on red)
		/// </summary>
		public override void Red()
		{
			// Red adds a single bugfix pair, two strings.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Ducts",
				"Set EMP susceptibility and resistivity values to match parent blocks."
			});
		}
	}
}
