/*
 * Supplies one release's change-log contents to Adder in the same shape as v2p5p0: Version and
 * ReleaseDate build fixed values on each get, and Green, Pink and Cyan pass batches to base.Add.
 * Each string array is read as label/description pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Declares no fields; every value comes from the overrides below.
	/// </summary>
	public class v2p6p6 : Adder
	{
		/// <summary>
		/// Returns a new V on every read; the three numbers match the class name.
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 6, 6);
			}
		}

		/// <summary>
		/// A date-only DateTime with Unspecified kind, rebuilt on every get like Version.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 5, 14);
			}
		}

		public override void Green()
		{
			// Calls the Add overload that takes only a ChangeType, with no string array, so this
			// batch supplies no label and no description.
			base.Add(ChangeType.Bugfix);
		}
		/// <summary>
		/// Two one-pair batches, Bugfix first and then Improved, each in its own base.Add call.
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.Bugfix, new string[]
			{
				"Modding",
				"[BUGS-2189] The map now regenerates if you load a different version of the same planet"
			});
			base.Add(ChangeType.Improved, new string[]
			{
				"UI",
				"Right clicking on empty space in the inventory will go up one level (where applicable)"
			});
		}
		/// <summary>
		/// Ten base.Add calls: nine Feature batches grouped by topic label, then one closing Bugfix
		/// batch.
		/// </summary>
		public override void Cyan()
		{
			// Fourteen cost pairs; the EMP, frag and HE pellets each rise sixfold, from 25 to 150,
			// while the hardener pellet goes to 120.
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM cost",
				"Ammo box cost down from 25 to 20",
				"CRAM cost",
				"Autoloader cost up from 15 to 20",
				"CRAM cost",
				"Barrel material cost is 20, weight 80 for non-heavy barrels (was 10-25 materials and 40 weight)",
				"CRAM cost",
				"Barrel material cost up from 35 to 40, weight down from 200 to 160 for heavy barrels",
				"CRAM cost",
				"EMP pellet cost up from 25 to 150",
				"CRAM cost",
				"Frag pellet cost up from 25 to 150",
				"CRAM cost",
				"HE pellet cost up from 25 to 150",
				"CRAM cost",
				"Hardener pellet cost up from 25 to 120",
				"CRAM cost",
				"Firing piece cost down from 50 to 20",
				"CRAM cost",
				"Fusing box cost up from 30 to 50",
				"CRAM cost",
				"Gauge increase cost down from 20 to 10",
				"CRAM cost",
				"Interface screen cost up from 10 to 20",
				"CRAM cost",
				"Laser targeter cost down from 40 to 20",
				"CRAM cost",
				"6-way connector cost down from 10 to 5"
			});
			// Health and armor pairs; the non-heavy barrel's rise from 350 to 900 health is about
			// 2.6x.
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM durability",
				"Barrel health up from 350 to 900, armor from 15 to 30 for non-heavy barrels",
				"CRAM durability",
				"Barrel health up from 900 to 1200, armor from 25 to 40 for heavy barrels",
				"CRAM durability",
				"Firing piece health up from 350 to 500, armor from 20 to 25",
				"CRAM durability",
				"Bomb chute health up from 350 to 900, armor from 15 to 30",
				"CRAM durability",
				"Gauge increase health up from 350 to 400, armor from 15 to 30",
				"CRAM durability",
				"Laser targeter health up from 150 to 400, armor from 5 to 25",
				"CRAM durability",
				"Laser targeter has a 20% EMP susceptibility",
				"CRAM durability",
				"Predictor health up from 150 to 400, armor from 5 to 25",
				"CRAM durability",
				"HE pellets and ammo boxes do not explode on being destroyed"
			});
			// By the stated rules, going from 1000mm to 2000mm takes 1000 / 50 = 20 gauge
			// increases. Twenty compactors give 1 + 0.05 * 20 = 2 times the base capacity, so a
			// 2000mm shell would hold 2000 payload. Three fuses cut shell health by 15%.
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM mechanics",
				"CRAM gauge range is now 1000-2000mm, each gauge increase adds 50mm",
				"CRAM mechanics",
				"Each gauge has a base payload capacity, going from 1000mm gauge to 2000mm it increases from 250 to 1000",
				"CRAM mechanics",
				"Autoloaders renamed to payload packers, ammo boxes to payload compactors",
				"CRAM mechanics",
				"Each pellet-packer connection packs 1 payload/second into the shell",
				"CRAM mechanics",
				"Each compactor-packer connection increases the max payload capacity: CAPACITY = BASE_CAPACITY * (1 + 0.05 * COMPACTOR_COUNT)",
				"CRAM mechanics",
				"After firing there is a delay before packers can start working again, going from 1000mm gauge to 2000mm it increases from 3 seconds to 6",
				"CRAM mechanics",
				"Ammo cost for each payload is paid at the time of packing, CRAMs now save their packing state. CRAMs saved before the update start fully packed",
				"CRAM mechanics",
				"Fuses reduce shell health by 5% each (additive, 3 fuses are a 15% reduction)"
			});
			// At the stated per-unit rates, a shell of 400 payload units, half of them kinetic,
			// has AP 200 / 400 * 120 = 60, costs 100 ammo and gives 60 shell power.
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM payloads",
				"All payloads use the standard scaling shared by other weapons",
				"CRAM payloads",
				"Each payload unit gives 0.15 shell power and costs 0.25 ammo",
				"CRAM payloads",
				"Fragmentation now uses the standard mechanics of missiles/APS, with a fixed 60° angle",
				"CRAM payloads",
				"Each payload unit increases recoil by 2, recoil uses the same scale as APS",
				"CRAM payloads",
				"Each HE/frag/EMP payload unit increases shell health by 5",
				"CRAM payloads",
				"Each hardener payload unit increases shell health by 20",
				"CRAM payloads",
				"Each payload unit increases kinetic damage by 5",
				"CRAM payloads",
				"Shell AP is: KINETIC_PAYLOAD / TOTAL_PAYLOAD * 120. Without kinetic payload AP is 0.1",
				"CRAM payloads",
				"Pure kinetic CRAM and APS shells are now destroyed on reaching 0 health",
				"CRAM payloads",
				"Muzzle flash size and firing sound depends on the amount of payload packed into the shell (only decorative)"
			});
			// Worked through the stated formulas for a 1000mm (1 m) gauge with a 2 m barrel:
			// effective length is 2 / 1 = 2 and inaccuracy is 0.2° * 7 / 2 = 0.7°. One motor
			// barrel on a normal barrel gives a modifier of (1 + 2) / 1 = 3 and a rotation of 20 *
			// 3 * 1 = 60 °/s.
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM barrels",
				"Max firing arc for all CRAMs is 35° without other modifiers",
				"CRAM barrels",
				"Elevation barrels decrease azimuth arc by 10° (5° minimum) and increase elevation arc by 10° (75° maximum)",
				"CRAM barrels",
				"Motor barrels increase barrel rotation speed",
				"CRAM barrels",
				"Standard barrels and their heavy variants count as if they were 2m long for accuracy calculations",
				"CRAM barrels",
				"Recoil reduction barrels reduce recoil to 75% and shell speed to 95%",
				"CRAM barrels",
				"Flash suppressors reduce detection range to 20% and shell speed to 85%. They also reduce the visual size of muzzle flashes",
				"CRAM barrels",
				"Bomb chutes fix shell speed to 40 m/s, firing arc to 80°, count as 3 motor barrels and remove flash visuals",
				"CRAM barrels",
				"EFFECTIVE_BARREL_LENGTH = BARREL_LENGTH / SHELL_DIAMETER_IN_METER",
				"CRAM barrels",
				"INACCURACY = 0.2° * (EFFECTIVE_BARREL_LENGTH + 5) / EFFECTIVE_BARREL_LENGTH",
				"CRAM barrels",
				"BARREL_ROTATION_MODIFIER = (1 + 2 * MOTOR_BARRELS) / BARREL_MASS. Barrel mass 1 for normal and 2 for heavy barrels",
				"CRAM barrels",
				"ROTATION_SPEED = 20 °/s * BARREL_ROTATION_MODIFIER * SHELL_DIAMETER_IN_METER ^ 0.5"
			});
			base.Add(ChangeType.Feature, new string[]
			{
				"CRAM speed/detection",
				"Base shell speed is 200 for all CRAMs",
				"CRAM speed/detection",
				"Shells use the standard projectile detection range for their shell size, 550m-1100m for 1000-2000mm gauge"
			});
			base.Add(ChangeType.Feature, new string[]
			{
				"Fuel cost",
				"Injector cost up from 5 to 20",
				"Fuel cost",
				"Turbochargers costs up from 30 to 35"
			});
			// A turbo whose bonus base is below 1 gets less from the higher exponent: 0.5^0.25 ≈
			// 0.84, but 0.5^0.35 ≈ 0.78.
			base.Add(ChangeType.Feature, new string[]
			{
				"Fuel parts",
				"Turbocharger bonus exponent increased from 0.25 to 0.35. This means turbos that do not have maxed gases provide a slightly smaller bonus"
			});
			base.Add(ChangeType.Feature, new string[]
			{
				"Misc",
				"CRAMs got an automatic packer refit UI. The cannon replaces existing pellets to try and match the preference provided in the UI. Puts the cheap parts in the low connection slots first",
				"Misc",
				"All weapons got a new UI tab summarizing their stats: material cost, volume, firepower, ammo/power use, projectile health fired/s, ..."
			});
			// The only Bugfix pair in Cyan, sent after all the Feature batches.
			base.Add(ChangeType.Bugfix, new string[]
			{
				"CRAM EMP",
				"EMP uses the same jumping mechanics as APS/missiles, will work with fuses now. Jumps at most 6m from the trigger point to find a block start spreading from"
			});
		}
	}
}
