/*
 * Records one release's change notes across five of Adder's colour hooks: Pink, Green, Yellow,
 * Brown and Red. Each hook calls base.Add once per group with a ChangeType and an array that
 * alternates heading and text. Pink is the only override in these files that first calls the base
 * version of its hook, so whatever Adder's Pink does runs before this release's Pink entries. It
 * is also the only place that passes ChangeType.remove. Version and ReleaseDate return new values
 * on every read.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.2 auto-generated on 3/11/2020 10:50:09
	/// </summary>
	public class v3p0p2 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				// A new V is built on every read.
				return new V(3, 0, 2);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// Only the day is set, so the time part is midnight.
				return new DateTime(2020, 10, 31);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// Runs Adder's own Pink before any of the Add calls below; without it, whatever the
			// base hook does would be skipped, as it is in every other override here.
			base.Pink();
			// Twelve bugfix pairs (24 strings), mostly under Multiplayer, with single Map, Avatar
			// and Wings pairs mixed in.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Multiplayer",
				"Fleet positions are now calculated on the server and synched to the clients as and when necessary",
				"Multiplayer",
				"Force deletions on the server are now more reliably executed on the clients",
				"Map",
				"You can no longer see the waypoints of enemy teams",
				"Multiplayer",
				"Player team units following waypoints will now let the server decide when a waypoint has been reached, and that is synched to the clients",
				"Multiplayer",
				"The strategic AI state in a multiplayer campaign save is now correctly loaded and applied on the server, rather than creating a fresh state each time",
				"Multiplayer",
				"Corrections made to the out of play repairs for both standard block damage and the \u0027extra damage\u0027 AI fleets receive in offscreen combat with each other",
				"Avatar",
				"Fixed the minigun textures and tidied up minigun code a bit",
				"Multiplayer",
				"Misc improvements to the multiplayer lobby and some issues removed",
				"Wings",
				"Fixed the display of the centre of lift. It now displays the centre of lifts any/all of the 6 directions, as applicable.",
				"Multiplayer",
				"Fixed the synch of avatar weapons when one of the players has a mod installed- it used to knock the items out of order and cause mayhem.",
				"Multiplayer",
				"Various important multiplayer synch fixes and bug fixes",
				"Multiplayer",
				"The Blueprint Spawner block now functions fully in multiplayer"
			});
			// One change pair.
			base.Add(ChangeType.change, new string[]
			{
				"UI",
				"Character sheet UI updated"
			});
			// The only ChangeType.remove group in these files, with one pair.
			base.Add(ChangeType.remove, new string[]
			{
				"Avatar",
				"The \u0027telekinesis torque\u0027 player item has been removed"
			});
			// One add pair, placed between the remove group and a second bugfix group.
			base.Add(ChangeType.add, new string[]
			{
				"Campaign",
				"Added in little UI tips showing your creator types, cargo types, and some hopefully useful resource warnings"
			});
			// A second bugfix call in the same hook, kept apart from the first bugfix group above
			// rather than appended to its array.
			base.Add(ChangeType.bugfix, new string[]
			{
				"CJE",
				"[BUGS-2696] the \u0027fuel\u0027 usage out of play for movement using CJEs now properly considers how much of each CJE was being used for the generator."
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on green)
		/// </summary>
		public override void Green()
		{
			// Green sends a one-pair change group before its bugfix group.
			base.Add(ChangeType.change, new string[]
			{
				"Visuals",
				"Changed the jet, CJE, propeller, ion thruster, torpedo and missile visual effects"
			});
			// Four bugfix pairs (eight strings), all under Blocks.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Blocks",
				"Drag reduced for the 1x1 duct blocks and the front and top air intakes [BUGS-2418]",
				"Blocks",
				"Laser transceivers will not connect in diagonal anymore [BUGS-1829]",
				"Blocks",
				"The light of the moving light block will now be placed correctly relative to the block\u0027s orientation [BUGS-2709]",
				"Blocks",
				"It is not possible anymore for a laser transceiver to connect through several subConstructs without intermediate laser transceiver on each subConstruct [BUGS-2665]"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on yellow)
		/// </summary>
		public override void Yellow()
		{
			// Yellow sends its groups in the order add, bugfix, change.
			base.Add(ChangeType.add, new string[]
			{
				"Campaign",
				"Strategic AI will scuttle vehicles that haven\u0027t done anything useful in a while"
			});
			// Five bugfix pairs, all under Campaign.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Campaign",
				"Various strategic AI fixes",
				"Campaign",
				"The AI no longer places extra unnecessary resource harvesters next to HQs",
				"Campaign",
				"The AI will no longer create multiple jobs to capture the same board sections simultaneously",
				"Campaign",
				"Fixed issues with AI fleets that consist of both flying and not flying vehicles. AI will now correctly use Sal\u0027s fleet",
				"Campaign",
				"Lots of bug fixes that I can\u0027t remember"
			});
			// Four change pairs under Campaign, ending Yellow.
			base.Add(ChangeType.change, new string[]
			{
				"Campaign",
				"Strategic AI path finding tweaks",
				"Campaign",
				"Improved performance for strategic AI path finding",
				"Campaign",
				"Changed how the strategic AI chooses what to build to favor important tasks more",
				"Campaign",
				"Changed how the fleets are assessed for usage in fights to make the AI more likely to engage large groups of enemies"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on brown)
		/// </summary>
		public override void Brown()
		{
			// Brown adds a single bugfix pair.
			base.Add(ChangeType.bugfix, new string[]
			{
				"LUA",
				"Main drive will now properly be set to 0 when calling RequestControl with the MainPropulsion type and value .0"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on red)
		/// </summary>
		public override void Red()
		{
			// Red adds three bugfix pairs under three different headings, six strings.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Shard cannon",
				"Shard cannon no longer destroys itself.",
				"Prefab",
				"Hover Frame prefab changed and fixed.",
				"Transition blocks",
				"Hard edge fixed on some models.  Should stop the wavy effect seen sometimes."
			});
		}
	}
}
