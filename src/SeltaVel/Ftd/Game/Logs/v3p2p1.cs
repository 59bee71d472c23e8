/*
 * Supplies one release's log data. Pink makes a single Add call whose BugFix array holds five
 * label/description pairs spanning Autosave, Multiplayer, Blocks and Avatar.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p2p1 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 2, 1);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 2, 11);
			}
		}

		protected override string Summary
		{
			get
			{
				return "Hotfix to 3.2.0 avatar respawning issue, plus various bug fixes";
			}
		}

		public override void Pink()
		{
			// All five fixes share ChangeType.BugFix, which is why one array can hold them despite
			// their differing labels. The two Multiplayer pairs are not adjacent.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Autosave",
				"[BUGS-2989] changes to drones do not trigger the autosave of the mothership (now fixed)",
				"Multiplayer",
				"[BUGS-1772] damage counters are synched to clients so clients can see how much damage they are doing",
				"Blocks",
				"[BUGS-3023] blueprint spawner no longer counts each vehicle twice in the concurrently spawned vehicles",
				"Avatar",
				"Fixed an issue in the spectate tab (when your avatar dies). Has caused some serious issues with respawning.",
				"Multiplayer",
				"Fixed an issue in the lobby where clients could still interact with options during the count down"
			});
		}
	}
}
