using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.5 auto-generated on 5/11/2020 12:48:16
	/// </summary>
	public class v3p0p5 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 0, 5);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 5);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on green)
		/// </summary>
		public override void Green()
		{
			base.Add(ChangeType.add, new string[]
			{
				"Effects",
				"You can now stop the jet engines and custom jet engines smoke from being emitted by setting the custom color to (0 ; 0 ; 0) (before it made it invisible, now it\u0027s not emitted anymore)"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.add, new string[]
			{
				"Blocks",
				"The material gatherer and oil drill get 5 seconds of effective 100% power after spawning to ensure they can jump start a gathering unit with 0 materials. Just a quality of life thing, really."
			});
			base.Add(ChangeType.add, new string[]
			{
				"Campaign",
				"Vehicle engine statistics used for out of play simulation are no longer updated when the vehicle is damaged, since the effect of damage is applied out of play are applied anyway. Engine stats will be recalculated when the vehicle is fully repaired (and back in play)."
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"Sounds",
				"Fixed the steam engine sound and the CJE sound which have been broken for a while"
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"UI",
				"Fixed some QoL issues with the selection/deselection of fleets and forces in the map"
			});
			base.Add(ChangeType.change, new string[]
			{
				"Game",
				"Splash screen pictures and icon updated with new art"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on yellow)
		/// </summary>
		public override void Yellow()
		{
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on cyan)
		/// </summary>
		public override void Cyan()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Steam",
				"For Steam engine changes please see the patch notes post on Steam/website/reddit."
			});
		}
	}
}
