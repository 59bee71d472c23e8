using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.5 auto-generated on 20/10/2020 22:21:06
	/// </summary>
	public class v2p9p5 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 9, 5);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			// Same date as the previous version, so ordering by date alone cannot tell the two
			// apart; the Version value can.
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
			base.Add(ChangeType.bugfix, new string[]
			{
				"Regressions",
				"\u0027Build guides\u0027 were broken, now fixed"
			});
			base.Add(ChangeType.change, new string[]
			{
				"Avatar",
				"The rate at which avatar gifts materials is set so that it will never take longer than 20 seconds to fill a vehicle to max"
			});
		}
	}
}
