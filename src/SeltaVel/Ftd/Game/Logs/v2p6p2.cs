/*
 * Supplies the change entries for another release in the same shape as the other release classes:
 * Version and ReleaseDate identify it, and only Pink and Magenta are overridden, each forwarding
 * label and description pairs to the inherited Add. The other methods are not overridden here, so
 * whatever the base class defines for them applies.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p6p2 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(2, 6, 2);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				// Built from year, month and day only, so the time of day is midnight.
				return new DateTime(2020, 4, 30);
			}
		}

		/// <summary>
		/// Three batches: additions, then fixes, then a single alteration.
		/// </summary>
		public override void Pink()
		{
			Add(ChangeType.AddNewFeature, new string[]
			{
				"Out of play",
				"Total overhaul of out of play processing engine- now var more versatile and robust. Engine priority levels and battery charge rates added",
				"Out of play",
				"A new cruise speed setting has been added as an alternative to the automatically measured top speed"
			});
			Add(ChangeType.FixBugs, new string[]
			{
				"Multiplayer",
				"The vehicle's registered top speed (and now cruise speed) and the power use, fuel use and material use of movement at that speed are now measured on the host and syncronised to clients",
				"Campaign",
				"[FTD-405] Board section capturing now ignores the vehicle altitude so that space craft can still capture board sections",
				"Campaign",
				"The pre-battle positioner no longer pitches or rolls vehicles and fortresses before a fight - it now only controls yaw angle and placement position (as it should)",
				"Multiplayer",
				"Fixed an issue in the syncronisation of AI supply groups between host and clients",
				"Blocks",
				"[BUGS-1898] Drag clearance positions for slope transitions sorted out",
				"Building",
				"You can no longer do an inventory search for blocks that are not currently enabled in game"
			});
			Add(ChangeType.AlterExisting, new string[]
			{
				"AI",
				"Resource gather behaviour now supports vehicles better by keeping the control active even when within 5m of the RZ. It used to stop controlling which was fine for Fortresses."
			});
		}

		/// <summary>
		/// Two one-pair batches, an addition and then a fix.
		/// </summary>
		public override void Magenta()
		{
			Add(ChangeType.AddNewFeature, new string[]
			{
				"Weapons",
				"[REQ-1009] Added buttons to flip weapon constraints in weapon UI"
			});
			Add(ChangeType.FixBugs, new string[]
			{
				"Weapons",
				"[BUGS-1952] Weapons controlled both by LWC and AMCC can now hit missiles"
			});
		}
	}
}
