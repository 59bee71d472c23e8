/*
 * Records one release's change notes through Adder's Pink and Cyan hooks, each calling base.Add
 * with a ChangeType and a string array of heading/text pairs. Version and ReleaseDate build new
 * values on each read, and no state is kept in the class.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.8 auto-generated on 1/11/2020 15:37:02
	/// </summary>
	public class v2p9p8 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				// A new V is made each time the property is read.
				return new V(2, 9, 8);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// Year, month and day only, so the time part is midnight.
				return new DateTime(2020, 10, 20);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// Pink makes three Add calls of one pair each: two change groups, then a bugfix group.
			base.Add(ChangeType.change, new string[]
			{
				"Campaign",
				"Damage difficulty for all preset difficulties is now 1 (easy was 0.4, hard was 2, godly was 4). You can still edit this slider in \u0027custom\u0027 if you want."
			});
			// Kept as its own change call instead of being merged into the one above, so it
			// reaches Add as a separate group.
			base.Add(ChangeType.change, new string[]
			{
				"Missions",
				"Mission allied units are now all configured so they spawn full of material but you cannot resupply from them, build on them, scrap them or retrofit them. This is an optional setting, should custom campaigns need different settings for allies."
			});
			// The single bugfix pair comes last in Pink.
			base.Add(ChangeType.bugfix, new string[]
			{
				"Missions",
				"The system that migrates your selected custom vehicle from one mission to the next (where appropriate) has been fixed"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on cyan)
		/// </summary>
		public override void Cyan()
		{
			// One change group of 13 pairs (26 strings): CIWS 3, Damage 4 and Lasers 6. Headings
			// repeat across pairs, and each heading string must stay directly before its text or
			// the pairs fall out of step.
			base.Add(ChangeType.change, new string[]
			{
				"CIWS",
				"Flak damage up from 50% of HE to 85% of HE. Increased armor effectiveness bonuses against flak and the customizer tooltip now shows that flak is weak against armor",
				"CIWS",
				"Kinetic projectiles now do not check angle of impact against missiles and CRAM shells. Damage is noticeably higher/more consistent, performance increased",
				"CIWS",
				"CIWS damage multiplier down from 2.5x to 2x",
				"Damage",
				"HE mechanics adjusted so it does less damage with lower variance, and smaller HE is comparatively better. Geometry is more important(hits on flat walls relatively weaker, in tight places stronger)",
				"Damage",
				"HE scaling adjusted to make huge explosions slightly stronger",
				"Damage",
				"Frag AP up from 3 to 4. The buff paired with ricochet changes was not enough to keep frag close to HE damage",
				"Damage",
				"Missile impact damage done for each m/s speed up by ~11%",
				"Lasers",
				"Base AP without frequency doublers up from 20/30 to 40/60 AP (pulsed/continuous)",
				"Lasers",
				"Frequency doublers give 1 AP if there are 100/150 pumps in the system, down from 180/270",
				"Lasers",
				"Pumps convert 30 power into 24 cavity energy/second, down from 30",
				"Lasers",
				"Short range combiner armor up from 50 to 60",
				"Lasers",
				"Laser cavity capacities down to 5/6 the previous value",
				"Lasers",
				"Non-armored optic variants have 300 health and 60 armor, up from 250/40"
			});
		}
	}
}
