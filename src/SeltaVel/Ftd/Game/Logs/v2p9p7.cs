using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.7 auto-generated on 1/11/2020 15:36:25
	/// </summary>
	public class v2p9p7 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 9, 7);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			// Same release date as the next version; the date alone does not order them.
			get
			{
				return new DateTime(2020, 10, 20);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.change, new string[]
			{
				"UI",
				"Updated the enemy spawning UI for designer"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on gold)
		/// </summary>
		public override void Gold()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Lua",
				"Lua missile transceiver cost to 100 (from 2000). Lua missiles are now affected by ECM unless they have an intact cable connection"
			});
		}
	}
}
