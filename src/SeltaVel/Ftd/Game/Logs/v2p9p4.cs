using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.4 auto-generated on 19/10/2020 16:37:41
	/// </summary>
	public class v2p9p4 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 9, 4);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 10, 16);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// The labels alternate between Multiplayer and UI, so each description belongs to the
			// label directly before it.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Multiplayer",
				"In adventure mode the adventure\u0027s reference frame for the world is updated when  you save the adventure, to improve the likelihood of a smooth loading process.",
				"UI",
				"Removed an out-dated reference to Easy campaign using centralised materials (it doesn\u0027t)",
				"Multiplayer",
				"Fixed a UI bug in the server screen when a server is using a planet you don\u0027t have"
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"Fuel Engines",
				"A bug when fuel allowance runs to 0 has been fixed- engines will now slow down as they run out of fuel access."
			});
			base.Add(ChangeType.add, new string[]
			{
				"UI",
				"Added back in left hand side HUD the bars representing ammo and fuel allowances of the current vehicle. These can be disabled in the options menu, as they are non essential."
			});
		}
	}
}
