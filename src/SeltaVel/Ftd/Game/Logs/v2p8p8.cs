/*
 * Registers the entries for release 2.8.8, the largest of these Adder subclasses. It overrides
 * Green, Pink, Red, Cyan and Gold, and each method makes one Add call per group of entries. Each
 * call passes a ChangeType first and then category and description strings in pairs. One method
 * can make several calls with the same ChangeType, as Pink and Cyan do with Improved and NewSmall.
 * Members not overridden here keep whatever Adder provides.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v2p8p8 : Adder
    {
        public override V Version
        {
            // The three integer arguments are passed straight to the V constructor on each get.
            get { return new V(2, 8, 8); }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                // Built with the year/month/day constructor, so the returned DateTime has Kind
                // Unspecified and a midnight time of day.
                return new DateTime(2020, 10, 7);
            }
        }

		/// <summary>
		/// Green makes two calls: a Fixed group of ten pairs and a separate Improved group with one
		/// pair.
		/// </summary>
		public override void Green()
		{
			// The Modding entry names OverloadedExplosiveDamage and OverloadedExplosiveRadius.
			// Here they are only text inside a description string and are not read as settings by
			// this code.
			Add(
				ChangeType.Fixed,
				"Explosions",
				"Explosions not doing any damage after a while [BUGS-2238]",
				"Modding",
				"The simple weapons variables 'ExplosiveDamage' and 'ExplosiveRadius' are automatically modified to automatically balance the weapons, you can now use 'OverloadedExplosiveDamage' and 'OverloadedExplosiveRadius' to override these modifications [BUGS-2459]",
				"Missiles",
				"The turning thrusters trail will now be removed properly when destroying the vehicles [BUGS-2077]",
				"Simple weapons",
				"The 'DamageMultiplier' coefficient should now work as intended for kinetic damage [BUGS-2446]",
				"Lasers",
				"Laser transceivers now re-connect correctly when on an elevation-only turret with an angle of more than 60 degrees [BUGS-2335]",
				"Lasers",
				"Laser transceivers visible laser is now correctly displayed even when the elevation of a 2-axis or elevation-only turret is modified",
				"Settings",
				"The toolbar with shortcuts to blocks is now saved properly, and all settings are now saved even if using Alt+F4 [BUGS-2406]",
				"Jets",
				"The 'Spread to' feature will now spread either to the small or huge jets, not both [BUGS-2544]",
				"Prefabs",
				"The volume of the sound when deleting a lot of blocks at once isn't too loud anymore (the fix will work for all other cases, such as placing a prefab, undo/redo, etc.) [BUGS-2517]",
				"Fuel engines",
				"Ducts (in the air tab) will not block fuel engine exhausts anymore [BUGS-2534]"
			);

			// The indentation differs from the call above, but the shape is the same: one
			// ChangeType, then one category/description pair.
			Add(
				ChangeType.Improved,
			   "Physics",
			   "Custom control surfaces now move a lot faster"
			);
		}

		/// <summary>
		/// Pink makes five calls in the order Removed, Improved, NewSmall, Fixed, Improved.
		/// Improved appears twice because the Neter entry and the multiplayer group are separate
		/// calls.
		/// </summary>
		public override void Pink()
		{
			Add(
				ChangeType.Removed,
				"Avatar",
				"Avatar levels, experience and stat points have been removed as we don't feel they sit well with the engineering focus of FTD.");
			Add(
				ChangeType.Improved,
				"Neter",
				"The Neter map has been redrawn and Quest For Neter faction areas have been moved around");

			// Six pairs with mixed categories. Categories need not be unique or grouped within a
			// call: "UI" appears twice, with other categories between the two.
			Add(
				ChangeType.NewSmall,
				"Campaign",
				"Quest for Neter campaign now has 4 unique starting positions and background stories, one for each difficulty level.",
				"UI",
				"Supply dumps are now rendered in game to show you where they are (previously only visible on fleet control UI or map). Color and size show how much material they contain.",
                "Multiplayer",
                "A 1 vs 1 player vs player map has been added",
                "Map editor",
                "An 'all rambots of X faction are dead' victory condition type has been added",
                "UI",
                "Updated the avatar respawning UI and added a 'spectate' tab to it",
                "Avatar",
                "The avatar drop pod can now track the target vehicle to help it land on target");

			// Five Fixed pairs, four of them in the "Multiplayer" category.
			Add(ChangeType.Fixed,
				"Multiplayer",
				"Clients now see turrets facing the way they are facing on the server",
				"Multiplayer",
				"Clients can see the laser beams and other effects from firing simple lasers and LaserCombiners",
				"Collisions",
				"Fix to collision damage that makes damage spread more evenly in all directions",
				"Multiplayer",
				"Nukes can now be detonated by the client by pressing Q on them",
				"Multiplayer",
				"Faction vehicles spawned in the multiplayer designer now spawn full of material"
				);

			// Seven Improved pairs. The last pair puts its category and description on one line,
			// which changes nothing about the arguments passed.
			Add(ChangeType.Improved,
				"Multiplayer",
				"The multiplayer lobby UI has been designed",
				"Multiplayer",
				"There is a 5 second count down before a match is started in multiplayer during which changes to the configuration are locked",
				"Multiplayer",
				"Co-op campaigns can now be customised before you launch them in multiplayer",
				"Multiplayer",
				"Tournament of Kings multiplayer map now includes the Rambot avatar",
				"Multiplayer",
				"The tower defence map has been fixed and adjusted",
				"Multiplayer",
				"Assault on Eyrie co-op multiplayer map has been re-balanced and tweaked and is now Assault on Conger",
				"Campaign", "The way NPC structures are placed, repaired,saved and synchronised in multiplayer has been made much more efficient");

		}

		/// <summary>
		/// Red adds a single NewSmall pair.
		/// </summary>
		public override void Red()
		{
			Add(
				ChangeType.NewSmall,
				"CJE",
				"Added small intake piping capability to small CJE system.");
		}

		/// <summary>
		/// Cyan holds most of this release's balance entries, split into seven Add calls. Blank
		/// lines inside an argument list only group related pairs visually and do not change what
		/// is passed.
		/// </summary>
		public override void Cyan()
		{
			// Worked from the texts. Armor reduction AP / (2 * AC) becomes AP / AC with AP halved,
			// so AP 20 against AC 10 gives 1 before and, as AP 10, still 1 after. Ricochet with AP
			// / AC = 1 at 60° goes from 0.5^1 = 0.5 to 0.5^(4 * 1) = 0.0625. The frag modifier at
			// ANGLE 16 goes from (2.5 + 4) / 16 ≈ 0.41 to (2 + 4) / 16 = 0.375, or about 0.47 with
			// the 25% buff. At ANGLE 0 both give 0.15625, so only higher angles gain.
			Add(
				ChangeType.Improved,

				"AP",
				"Armor damage reduction is now AP / AC, instead of AP / (2 * AC). AP values halved across the board (the 3 pdr simple cannons got their damage halved instead)",
				"AP",
				"Ricochet chance went from COS(ANGLE) ^ (AP / AC) to COS(ANGLE) ^ (4 * (AP / AC) ^ 0.5). Ricochets are less common, and the angle is now more important/AP less important",
				"AP",
				"Projectiles that ricochet only do 75% damage to the block hit (on top of armor and angle reductions)",
				"AP",
				"Projectiles that ricochet still lose damage potential as if they did full damage, and their damage is reduced to 75% after that",

				"AP",
				"Frag base damage up by 25%",
				"AP",
				"Frag angle damage modifier from (2.5 + ANGLE^0.5) / 16 to (2 + ANGLE^0.5) / 16. Paired with the damage buff this means high angle is slightly better"
			);

			// Eight "Weapon sync" pairs, kept in their own NewSmall call rather than merged with
			// the UI call below, which also uses NewSmall.
			Add(
				ChangeType.NewSmall,
				"Weapon sync",
				"All weapons got a new tab on their Q menu: Synchronization",
				"Weapon sync",
				"Each weapon can be assigned a parent on the synchronization tab, and will try to fire at least X seconds, but at most Y seconds after the parent did",
				"Weapon sync",
				"Each weapon can have a maximum waiting time. If only syncing stopped it from shooting for over Z seconds it'll fire a shot without waiting for the parent",
				"Weapon sync",
				"If 2 weapons are synced to each other with a 0 delay they will try to fire with a 1 frame difference between them",
				"Weapon sync",
				"Missile controllers set to continuous mode, with a stagger between missiles will sync each individual missile",
				"Weapon sync",
				"If a weapon is destroyed all other weapons depending on it will fire freely until it's repaired. If the destroyed weapon was synced to something its children will sync to the grandparent",
				"Weapon sync",
				"Weapons get an integer ID that's persistent and unique on their craft. It is shown in their tooltip, and syncing can be set up based on that",
				"Weapon sync",
				"Weapon firing delay setting removed (it was a trap silently decreasing rate of fire)"
			);

			// Two UI pairs under NewSmall.
			Add(
				ChangeType.NewSmall,
				"UI",
				"Fuel engine UI replaced, it now matches the style of the particle cannon one",
				"UI",
				"Various UI improvements"
			);

			// The largest call. Blank lines separate groups by weapon family, and the final
			// Shields pair follows the Projectiles group with no blank line. As a check on the
			// low-caliber text: a 50mm shell's boost was (500 / MAX(50, 125))^0.25 = 4^0.25 ≈ 1.41
			// and becomes (500 / 100)^0.15 = 5^0.15 ≈ 1.27, while a 500mm caliber gives 1 under
			// both formulas.
			Add(
				ChangeType.Improved,
				"APS",
				"Max penetration HEAT damage up from 30% to 40% of a frag warhead with the same 30° angle",
				"APS",
				"Flak base damage up from 1/3 of HE to 1/2 of HE",
				"APS",
				"Flak base radius down from 3.5x of HE to 3x of HE",
				"APS",
				"Default special factor setting for HE bodies is now 1, instead of 0.8",
				"APS",
				"Base kinetic damage up by 5%",
				"APS",
				"Gunpowder casing kinetic energy and recoil up by 25%",
				"APS",
				"Firing piece builtin recoil absorption capacity up by 25%",
				"APS",
				"Firing piece builtin recoil recovery up to 4/3 the old value",
				"APS",
				"Maximum rail charge for any given shell is up by 25%",
				"APS",
				"Hollow point head kinetic damage modifier is down from 1.5 to 1.2",
				"APS",
				"Low caliber kinetic damage boost reduced from (500 / MAX(CALIBER, 125)) ^ 0.25 to (500 / MAX(CALIBER, 100)) ^ 0.15",
				"APS",
				"For barrel traverse multiple barrels no longer set effective caliber to the diameter of the cylinder around them. Each barrel beyond 1 increases effective caliber by 20% instead",
				"APS",
				"Shell speed penalty from 2m muzzle break no longer stacks",
				"APS",
				"Barrel length needed for full GP burn is now 2.2 * GP_COUNT * (DIAMETER/100)^0.55, instead of 5 * (GP_LENGTH * DIAMETER/100)^0.75. Medium-high cal and low cal without too much GP generally needs shorter barrels. Low cal with 10+ GP needs noticeably longer barrels",
				"APS",
				"150mm casemated simple gun barrel length up from 6.56 to 7m",
				"APS",
				"130mm casemated simple gun barrel length up from 4.25 to 5m",
				"APS",
				"Cannons using fire rates below 2400 are using the proper fire rate (fix for that was suspended to sort out some timing issues)",
				"APS",
				"APS cannons on turrets now start elevating their barrels even when the target is out of their azimuth arc",

				"CIWS",
				"Anti missile cannons aim at the attached mainframe's first possible target when idling",
				"CIWS",
				"Diameter of missile colliders is 2.5x the diameter of the actual missile against cannon projectiles and frags",
				"CIWS",
				"Anti missile cannons got a slider, increases or decreases priority of missiles depending on their diameter",
				"CIWS",
				"Anti missile cannons got a target type selector, missiles + CRAMs/missiles only/CRAMs only",
				"CIWS",
				"CIWS damage multiplier down from 8x to 4x",
				"Interceptor",
				"Interceptors can now target and damage CRAMs",
				"Interceptor",
				"Interceptor CRAM damage multiplier goes from 0.4x against 1000mm to 0.8x against 2000mm (damage multiplier against S/M missiles is 0.5x/1.0x)",
				"Interceptor",
				"Interceptors can target missiles and CRAMs, only missiles or only CRAMs",
				"Interceptor",
				"ACB got a new condition: enemy CRAM shells within X-Y range band",
				"Interceptor",
				"Interceptors do not target CRAM shells more than 5m underwater",

				"LAMS",
				"LAMS nodes got a slider, increases or decreases priority of missiles and shells depending on their diameter",
				"LAMS",
				"LAMS nodes start checking for targets again when the distance to their locked one starts to increase",
				"LAMS",
				"LAMS node targeting improved",

				"Laser",
				"Lasers can now destroy more than 20 blocks in 1 hit. Laser performance hit slightly reduced",

				"Missile",
				"Missile damage up by 25%",
				"Missile",
				"Missile base health down to 5/6 the previous value",
				"Missile",
				"Missile interceptor damage down to 3/4 the previous value",
				"Missile",
				"Added minor visual explosion effect to all missiles (missiles with no HE or frag payload simply disappeared when shot down)",

				"CRAM",
				"Non-kinetic payload damage up by 20%",
				"CRAM",
				"Flash suppression barrel reduces detection range to 50%, instead of 20%",
				"CRAM",
				"Fuses reduce health by an additive 10% each, instead of 5%",
				"CRAM",
				"CRAM cannons on turrets now start elevating their barrels even when the target is out of their azimuth arc",

				"PAC",
				"Particle cannon damage down to ~73.33%",

				"Projectiles",
				"Size-based detection range for projectiles reduced to 72% of the original value (CRAM shells have 396-792m base detection range)",
				"Projectiles",
				"Shell trails are now shorter and color for APS/CRAM is fixed orange-ish (tracers work the same as before). Length scales with shell speed less, CRAM trails are thicker and still scale with payload",
				"Projectiles",
				"All fragment trails are shorter and width scales with damage. HEAT particles are closer to yellow, HESH particles are red now",
				"Projectiles",
				"Visible tracer trail is twice as long as the trail of a standard shell. Tracer width is a multiplier now, default is 2 (value range is still 0.5-10)",
				"Shields",
				"Shield projectors now spawn fully charged to their target strength"
			);

			// Nuke, grenade launcher and UI entries in a further Improved call. Per the nuke text,
			// base damage rises by a factor of 6.25 (80 000 to 500 000) while cost rises 25-fold
			// (100 to 2500).
			Add(
				ChangeType.Improved,
				"Nuke",
				"Tactical nuke base damage up from 80 000 to 500 000. Radius uses standard scaling now, up from 50m to 51.2m",
				"Nuke",
				"Tactical nuke cost up from 100 to 2500 materials, weight from 40 to 400",
				"Grenade launcher",
				"Personal grenade launcher base damage up from 200 to 1500. Radius uses standard scaling now, from 3m to ~8.97m",
				"UI",
				"CRAM barrel tooltip now also shows shell health",
				"UI",
				"Q menu for turrets now doesn't have the mostly empty stats tab",
				"UI",
				"Laser colorer function is now built into the standard laser combiner. If the combiner has a colorer the colorer's settings will be used",
				"UI",
				"Various tooltip improvements"
			);

			// Every pair here uses the "Weapon durability" category, ordered APS parts first, then
			// CRAM, laser and missile parts. Most entries give old and new armor, and some also
			// give health or cost.
			Add(
				ChangeType.Improved,
				"Weapon durability",
				"APS barrel armor up from 25 to 35, health up from 700 to 800/m",
				"Weapon durability",
				"APS heavy barrel armor up from 40 to 50, health from 900 to 1000/m. APS heavy barrel cost down from 70 to 60 material/m",
				"Weapon durability",
				"APS bore evacuator and muzzle brake armor up from 30 to 40. 2m muzzle break now has 1600 health, instead of 800",
				"Weapon durability",
				"APS 1x1x1 mantlet healths up from 600 to 1000",
				"Weapon durability",
				"APS non-1x1x1m mantlet healths up from 1000 to 1500/block",
				"Weapon durability",
				"APS rail magnet and attaching fixture armor up from 30 to 50, health down from 600 to 500",
				"Weapon durability",
				"APS laser targeter armor up from 25 to 50",
				"Weapon durability",
				"APS recoil absorber armor up from 10 to 20, health from 125 to 150/m",
				"Weapon durability",
				"APS firing piece armor up from 20 to 30, health up from 350 to 500",
				"Weapon durability",
				"CRAM barrel armor up from 30 to 50, health from 900 to 1000",
				"Weapon durability",
				"CRAM heavy barrel armor up from 40 to 60",
				"Weapon durability",
				"CRAM firing piece armor up from 25 to 30, health up from 500 to 800",
				"Weapon durability",
				"CRAM gauge increase armor up from 30 to 40, health from 400 to 500",
				"Weapon durability",
				"CRAM laser targeter armor up from 25 to 50",
				"Weapon durability",
				"Laser combiner armor up from 4 to 30, health from 100 to 400",
				"Weapon durability",
				"Laser optics armor up from 10 to 40, health stays 250",
				"Weapon durability",
				"Laser armored optics armor up from 20 to 60, health stays 600",
				"Weapon durability",
				"LAMS node armor up from 10 to 25",
				"Weapon durability",
				"Short range laser combiner armor up from 15 to 50, health from 600 to 1500",
				"Weapon durability",
				"Missile standard launcher and gantry armor up from 20 to 30",
				"Weapon durability",
				"Missile rail launcher and gantry armor up from 20 to 40",
				"Weapon durability",
				"Missile ejector addon armor up from 3 to 30 (health is still 100)",
				"Weapon durability",
				"Missile controller armor up from 12 to 30. It is now susceptible to EMP, takes 10% damage from it",
				"Weapon durability",
				"Missile connector armor up from 3 to 30 (health is still 100)",
				"Weapon durability",
				"Missile hatch armor up from 40 to 50",
				"Weapon durability",
				"Missile winch armor up from 3 to 40, health up from 100 to 200"
			);

			// Fixed entries come last in Cyan. From the Missile text: if the old readout showed
			// about 75% of the real firepower, a displayed 300 stood for a real value of about
			// 400.
			Add(
				ChangeType.Fixed,
				"Missile",
				"Fixed missile firepower readout showing old values that counted S warheads/second (only visual, firepower displayed was ~75% of the real one)",
				"CRAM",
				"Fixed CRAM cannons counting EMP payload twice in shell power and firepower calculations",
				"Laser",
				"4Q lasers can now fire a single shot (1 fire command always triggered at least 2 pulses before)",
				"Laser",
				"Fixed pulsed laser fire rates being lower than intended. 4Q fired ~6.67 shots/s, 3Q ~3.63, 2Q ~1.9, 1Q ~0.975",
				"PAC",
				"Fixed manually fired particle cannons sometimes shooting in the wrong direction",
				"CJE",
				"Custom jet exhaust particles exit the right way on jets using 90° connectors",
				"Hit detection",
				"Fixed explosion damage teleporting through intact non-cuboid structural blocks",
				"Hit detection",
				"Fixed a problem causing explosions triggered from certain directions to sometimes spawn inside(and teleport through) blocks in certain positions/orientations",
				"Hit detection",
				"Fixed a problem causing shells to sometimes explode inside targets moving towards them",
				"Hit detection",
				"Blocks and shell racks exploding on the main construct can no longer jump through blocks at high speeds",
				"Hit detection",
				"Explosions are less likely to jump through blocks on subconstructs moving towards them",
				"Hit detection",
				"Fragments are less likely to jump through blocks on constructs/subconstructs moving towards them",
				"Hit detection",
				"Fixed a problem causing fragments from ricocheting projectiles to be spawned facing the wrong way",
				"Hit detection",
				"Frags spawn at the speed the projectile moved at right before impact (so frags from fast shells hitting the back of fast vehicles will still usually connect)",
				"Hit detection",
				"Missile hit detection improved",
				"Hit detection",
				"Fixed a problem causing armed missiles to bounce off constructs"
			);
		}

		/// <summary>
		/// Gold adds one Improved call with nine pairs covering detection, aimpoint types and
		/// missile guidance. The first pair uses "Warp" as its category, although its text is about
		/// detection.
		/// </summary>
		public override void Gold()
		{
			Add(
				ChangeType.Improved,
				"Warp",
				"Detection uses a different velocity compensation method for targets that have warped within the previous second in order to limit the usefulness of rapid, short warps in fooling detection.",
				"Detection",
				"Further tweaks to visual, IR, radar, sonar, and passive sonar signatures.",
				"Detection",
				"Detection components now test line-of-sight against all subobjects.",
				"Detection",
				"Most detection components' AC increased to 30; costs standardized.",
				"Aimpoint selection",
				"Added a block cluster aimpoint type that attempts to avoid selecting isolated blocks (e.g. masts).",
				"Aimpoint selection",
				"Added a hot blocks aimpoint type.",
				"Aimpoint selection",
				"Added a below water toggle.",
				"Missile Guidance",
				"Lua missiles now require GPP.",
				"Missile Guidance",
				"Remote guidance missiles are immune to ECM as long as they have an intact cable connection, like sensor buoys."
			);
		}
	}
}
