/*
 * Supplies one release's log data through Adder overrides. Summary is declared before Version and
 * ReleaseDate, and Green comes after Pink and Red; member order in a C# class has no effect on
 * which override is used. Pink makes thirteen Add calls, Red two and Green one, each passing a
 * ChangeType with label/description string pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p2p3 : Adder
	{
		/// <summary>
		/// An override of a protected member must stay protected; declaring it public here would
		/// not compile.
		/// </summary>
		protected override string Summary
		{
			get
			{
				return "Various air pump bugs fixed, and a fix to the engine tutorials (and other fixes)";
			}
		}

		public override V Version
		{
			get
			{
				return new V(3, 2, 3);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 2, 12);
			}
		}

		public override void Pink()
		{
			// Two Air pumps BugFix pairs in one array. More Air pumps entries follow in two
			// Improvement calls, because each call carries a single ChangeType.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Air pumps",
				"Fixed an error that stopped leaks on the left hand side of the vehicle being perfectly recognised",
				"Air pumps",
				"[BUGS-2358] Fixed an issue with upwards facing doors/hatches not properly sealing when closed"
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Air pumps",
				"When an air pump is removed only the neighbouring pumps that share a boundary with the pump are recalculated (it used to trigger a full recalculation of all pumps)",
				"Air pumps",
				"Only one leak point can be found at a single position now. The calculation used to be able to find up to five leaks (in different directions) for a single breach point, usually affecting leak points on the top surface of the vehicle."
			});
			// A single pair whose long description contains its own numbered points. It is still
			// one string, not several entries.
			base.Add(ChangeType.Improvement, new string[]
			{
				"Air pumps",
				"[BUGS-2746] [BUGS-1006] In order to fix issues with railings (and some other blocks) creating leaks where there should not be leaks the code has been changed so that 1) several components marked as 'not water tight' are now marked as water tight and 2) all components left as 'not water tight' now no longer register for detection signatures. The 'not water tight' components are railings, ladders and trusses and coal piles."
			});
			// One Tutorials pair. Red below adds a related Fuel engine entry about the same pipe
			// parts.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Tutorials",
				"[BUGS-3050] Both engine building tutorials require the placement of part (junction pipe) that has been replaced with a different part (throughput pipe). Now fixed."
			});
			base.Add(ChangeType.New, new string[]
			{
				"CRAM",
				"[BUGS-3047] Added an option to disable the rotation of a cram barrel when it reloads (and split the auto-reconfigure-payload options onto their own tab)"
			});
			// A Steam BugFix and a Steam New entry sit in consecutive calls, split because their
			// ChangeTypes differ.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Steam",
				"[BUGS-2927] Fixed a crash when interacting with a steam drill directly connected to a gearbox"
			});
			base.Add(ChangeType.New, new string[]
			{
				"Steam",
				"Added a way of directly controlling a transmission motor transmission value from a connected steam drill (the steam propeller can already do this)."
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Ladders",
				"It's now possible (but not easy!) to move up and down a ladder that's on a sub object and at an strange angle"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Autosave",
				"[BUGS-3001] Autosave routine will now shorten paths as necessary to avoid hitting operating system path length limitations"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Map editor",
				"[BUGS-2999] The faction drop down on the area-> faction assignment tab of the map editor did not scroll so not all factions could be selected (and the panel was incorrectly positioned)"
			});
			// The <= in this text is literal characters; nothing here compares fire rates.
			base.Add(ChangeType.BugFix, new string[]
			{
				"APS",
				"[BUGS-3051] APS guns with a desired fire rate of <=120 rounds per minute no longer use the 'burst' calculation that allows them to theoretically fire in quick succession to catch up with theoretical maximum fire rate."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Weapons",
				"[BUGS-3005] Issue with prefab placement of weapons messing up the weapon synchronisation options (incorrect weapon IDs and weapons being listed twice in the synchronisation tab weapon list)"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Autosave",
				"Autosave deletion now no longer spamming log with misleading messages"
			});
		}

		/// <summary>
		/// Red's two calls are both BugFix, yet each uses its own single-pair array.
		/// </summary>
		public override void Red()
		{
			base.Add(ChangeType.BugFix, new string[]
			{
				"Flag post",
				"Description changed to match that it doesn't need an AI anymore."
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Fuel engine",
				"Throughput pipe renamed to Junction pipe so tutorial is referenced correctly."
			});
		}

		/// <summary>
		/// Green contributes one ACB pair of type New. Its place at the end of the class does not
		/// affect the override.
		/// </summary>
		public override void Green()
		{
			base.Add(ChangeType.New, new string[]
			{
				"ACB",
				"Missile wireless transmitters and receivers control [REQ-1891]"
			});
		}
	}
}
