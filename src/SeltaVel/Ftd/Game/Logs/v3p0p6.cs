using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.6 auto-generated on 7/11/2020 12:21:46
	/// </summary>
	public class v3p0p6 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 0, 6);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 7);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Sounds",
				"The doppler effect has been removed from the sound of the steam engine as it sounded odd to be speeding up the RPM of the engine like that",
				"Game",
				"Our UI icons are now loaded asynchronously which should speed up booting times"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on magenta)
		/// </summary>
		public override void Magenta()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Propulsion",
				"Control surfaces now only block propulsion perpendicular to it."
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on green)
		/// </summary>
		public override void Green()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Laser transceiver",
				"It is now possible to have the laser transceiver beams going through stacked turrets without intermediate laser transceivers. The turrets/spinblocks/pistons must be perfectly stacked (same \u0027up\u0027, and centered)"
			});
		}
	}
}
