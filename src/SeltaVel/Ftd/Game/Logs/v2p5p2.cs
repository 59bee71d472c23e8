/*
 * Declares the change entries for version 2.5.2 by overriding members of Adder. Version and
 * ReleaseDate build fixed values anew on every read, and Green, Pink, Black, Magenta, Cyan and
 * Yellow pass their entries through repeated Add calls. Every call gives a ChangeType first and
 * then an even run of strings, laid out as category then description, so adding or removing one
 * string shifts every later pair out of line. The class keeps no state and never calls its own
 * colour-named methods. Within a method, Add calls run in the order written, and each call keeps
 * its pairs in the order written.
 */
using System;
using System.Linq;
using SeltaVel.Core.ChangeControl;


namespace SeltaVel.Ftd.Game.Logs
{
	// v2.5.2 changelogs

	public class v2p5p2 : Adder
	{
		/// <summary>
		/// Rebuilt from the components 2, 5, 2 on each read; these match the class name, and
		/// nothing ties the two together, so a change to one must be made to the other by hand.
		/// </summary>
		public override V Version { get { return new V(2, 5, 2); }}

		/// <summary>
		/// Built from year, month and day only, so the time of day is midnight and DateTime.Kind is
		/// Unspecified.
		/// </summary>
		public override DateTime ReleaseDate { get { return new DateTime (2019, 11, 5); }}


		/// <summary>
		/// Three Add calls, one per ChangeType (advancement, tweak, bugs), cover steam engine, ACB,
		/// propulsion and block entries.
		/// </summary>
		public override void Green() 
		{
			// Four pairs. The two long steam engine descriptions are constant strings joined with
			// +, so the compiler folds each into a single string and the pairing stays intact.
			Add(ChangeType.Advancement, 
				"Steam engine", "Pressure when spawned can now be configured (it will be the 'auto-regulated one')",
				"Steam engine", "It is now possible to auto-regulate the material burn in order to achieve the given pressure " +
				"(configurable using the boiler controller UI or an ACB)",
				"ACB", "It is now possible to check the pressure of the closest boiler controller (on the same construct, spinBlock, piston, etc.)",
				"ACB", "New 'Clear shells' action for the APS firing pieces"); 
			// Worked numbers for the boiler entries: a large boiler holds 1.1 × 9 = 9.9
			// small-boiler volumes, and a huge one holds 1.2 × 25 = 30.
			Add(ChangeType.Tweak, 
				"Steam engine", "Material consumption is more efficient at low burn rates, and less efficient at high burn rates",
				"Steam engine", "Large boilers now have 10% more volume than 9 small ones",
				"Steam engine", "Huge boilers now have 20% more volume than 25 small ones",
				"ACB", "The minimum distance is now '1' (as it will select no block, there's no need for '0') [BUGS-1620]"
			);
			// Worked numbers for the burn formula in the last pair: at x = 0, (0.3·0.3 − 0.09) is
			// 0, so nothing is burned; at x = 1, (1.69 − 0.09) / 8 = 0.2, so an internal volume of
			// 10 burns 2. The pipe entry works the same way: a boiler at pressure 50 gives the
			// pipes a starting pressure of 5.
			Add(ChangeType.Bugs, 
				"Steam engine", "Steam engines now consume material in out of play when the vehicle is moving using steam jets or steam propellers",
				"Steam engine", "Steam do not consume material out of play for power generation if there's no turbine or generator",
				"Propulsion", "All non-water-only propulsion will now work fine in a closed room with an air pump [BUGS-1537]",
				"Blocks", "Turbo-charger buoyancy fixed [BUGS-1487]",
				"Blocks", "Winch description now indicates that it must be connected to the launchpad [BUGS-1438]",
				"Steam engine", "Starting pressure in the pipes is now 0.1 time the pressure of the connected boiler with the highest pressure [BUGS-1640]",
				"Steam engine", "Target pressure set to 100k max [BUGS-1624]",
				"Steam engine", "Formula changed for the material burned ratio, it is now <Internal Volume> * ((x+0.3) * (x+0.3) - 0.09) / 8.0 where 'x' is the burn rate [0..1]");
		}

		/// <summary>
		/// Three Add calls in the order bugs, advancement, tweak; this order differs from Green's.
		/// </summary>
		public override void Pink() 
		{
			// Ten bug pairs spread over UI, missiles, regressions, APS, game and graphics.
			// Categories are free text, so entries that should share a category must use the same
			// spelling.
			Add(ChangeType.Bugs, 
				"UI", "[BUGS-1460] fixed an issue with mainframe naming on the AI interface",
				"Missiles", "Removed the velocity estimate of the aim point for sea skimming mode and one turn mode to stop conflicts",
				"UI", "Fixed an uncommon issue with the deletion of a blueprint potentially breaking the UI",
				"Regressions", "[BUGS-1565] Fixed a bug in the left click place, right click place build mode options when left mouse is held down.",
				"UI", "[BUGS-1614] UI line overlays are no longer affected by ambient lighting levels.",
				"APS", "[BUGS-1484] barrel placement when 5 or 6 barrels is now perfectly symmetric/spaced.",
				"Game", "[BUGS-1497] Reduced some garbage allocations and moved some large calculations to background threads to make game run smoother in adventure mode and other modes.",
				"Graphics", "[BUGS-1570] Tweaked the way the water clarity slider works and how the underwater shader looks",
				"Regressions", "[BUGS-1566] Building mode free paint issues corrected",
				"Missiles", "Fixed issues with cluster missiles causing them not to fire under AI control and to calculate the size of the container incorrectly depending on the placement of the container controller");
			// Seven advancement pairs. According to the cluster entry, an ejector unit is accepted
			// only if it fits the container in both length and volume.
			Add(ChangeType.Advancement, 
				"Game", "Added authoring details to vehicles/structures/fortresses placed in 2.5.2 and beyond. This will be used to help with the unlocking of steam achievements.",
				"Missions", "Added a quick edit button to save a copy of the suggested vehicle and open the designer ready to edit it",
				"Missions", "Added a 'tag' system for story mission arcs to allow the automatic assignment of a player edited blueprint from mission to mission",
				"Map editor", "Added a firepower estimate adjustment for each design so that the AI will be able to better select units to match the player skill in future",
				"Missiles", "Added a Cluster munition system to the missiles. Cluster containers can fire missiles cluster ejector units that fit (length and volume) into the cluster container.",
				"UI", "Weapons and LWCs now show how much materials they have destroyed, and how much ammo and energy they have expended",
				"PAC", "Added 2m, 3m and 4m pipes, and made all pipes work backwards as well as forwards");
			// Five tweak pairs covering the designer, avatar, AI and UI.
			Add(ChangeType.Tweak,
				"Game", "When you launch designer with a default vehicle it no longer spawns the vanilla designer raft",
				"Avatar", "The effect for dying in the absense of a heartstone has been changed and it's more clear what is going on.",
				"AI", "When the adjuster is set to 'on water' the altitude of the behaviour set point is no longer lost",
				"UI", "Local weapon controller updated",
				"UI", "Double ended sliders with a min and a max value have been added to the game");
		}

		/// <summary>
		/// Holds only one pair, passed in a single tweak call.
		/// </summary>
		public override void Black() 
		{
			Add(ChangeType.Tweak,
				"Applique", "Applique has a new model and material to reduce vertex count");
		}

		public override void Magenta() 
		{
			// Eighteen pairs in one tweak call. The first uses the Blocks category and every later
			// one uses UI.
			Add(ChangeType.Tweak,
			    "Blocks", "The display block is now fully customisable",
				"UI", "Docking station UI updated",
				"UI", "Anti missile cannon controller UI updated",
				"UI", "CRAM Fusing box UI updated",
				"UI", "Decoy UIs updated",
				"UI", "Belt fed autoloader UI updated",
				"UI", "Signal jammer UI updated",
				"UI", "Enemy simulator UI updated",
				"UI", "Laser colorer UI updated",
				"UI", "Laser warner UI updated",
				"UI", "Missile stagger UI updated",
				"UI", "Poster holder UI updated",
				"UI", "Smoke generator UI updated",
				"UI", "Steam release valve UI updated",
				"UI", "Teleport pad UI updated",
				"UI", "Wireless camera UI updated",
				"UI", "Vehicle spawner UI now has path selection and testing features",
				"UI", "Simple laser UI now has option to change laser beam color");
		}
			

		/// <summary>
		/// The largest method here. It makes three advancement calls, then a run of tweak calls,
		/// then one bugs call, then tweak calls again. Each call holds a single topic, and
		/// consecutive calls repeat the same ChangeType.
		/// </summary>
		public override void Cyan() 
		{
			// Three firepower pairs: two cover tooltips and one covers the total and breakdown in
			// the V menu.
			Add(ChangeType.Advancement,
				"Firepower", "Simple lasers and cannons show their firepower stats and ammo use in their tooltips",
				"Firepower", "Particle cannons show their firepower in their tooltip",
				"Firepower", "The total firepower and the firepower breakdown in the V menu now includes simple weapons and particle cannons");
			// Worked example for the slider entry: with X set to 80, a combiner fires only when
			// its cavities are at least 80% charged.
			Add(ChangeType.Advancement,
				"Laser combiners", "Combiner and short range combiner got a slider: only fire if cavities are at least X% charged",
				"Laser combiners", "Combiners now display on their tooltip if they are waiting for burst charge, or if total cavity energy is stopping them from firing");
			// The heavy head figures follow from the 20% base AP rise: 30 × 1.2 = 36. The AP head
			// modifier drops from 1.8 to 1.65, yet its AP still rises from about 60 to about 65
			// because of the higher base.
			Add(ChangeType.Advancement,
				"APS kinetic", "Non-hollow point kinetic damage gets a boost at lower diameters: KD_MULTIPLIER = MAX(2, (500/DIAMETER)^0.25)",
				"APS kinetic", "Kinetic base AP increased by 20%",
				"APS kinetic", "Heavy head AP goes from ~30 to ~36 with 5GP/2 solids",
				"APS kinetic", "AP head AP modifier down from 1.8 to 1.65, AP goes from ~60 to ~65",
				"APS kinetic", "Sabot head AP modifier down from 3 to 2.5 (AP unchanged), kinetic modifier from 0.75 to 0.85",
				"APS kinetic", "Hollow point head AP modifier from 0.5 to 0.45");
			// Worked example for RADIUS = DAMAGE^0.3: a damage of 1000 gives about 7.9 m. At 50%
			// of impact damage, an impact value of 400 gives a base explosive shock of 200.
			Add(ChangeType.Tweak,
				"Particle cannon", "Explosive shock now uses the same damage scaling as missiles and APS",
				"Particle cannon", "Explosive shock now uses the same radius scaling as missiles and APS: RADIUS = DAMAGE^0.3",
				"Particle cannon", "Explosive shock base damage is 50% of impact/piercing, instead of 100%");
			// Worked example: a beam with 100 base damage deals 200 at maximum focus and 400 at
			// minimum, with AP at 75% and 50% of normal respectively.
			Add(ChangeType.Tweak,
				"Short range laser combiner", "SRLC minimum range increased from 50 to 100, max is still 300",
				"Short range laser combiner", "SRLC does 200% total damage at max focus, 400% at min",
				"Short range laser combiner", "SRLC only has 75% AP at max focus, 50% at min",
				"Short range laser combiner", "SRLC inaccuracy is 1° at max focus, 2° at min");
			// At 7.5 gunpowder casings per HE, 15 casings add as much clip explosion damage as 2
			// HE.
			Add(ChangeType.Tweak,
				"APS clip explosions", "Explosive warheads used for HEAT/HESH now contribute to HE damage, as they should",
				"APS clip explosions", "Gunpowder casing damage for clip explosions halved (7.5 gunpowders are the same as 1 HE)");
			// The LAMS warning threshold is 15 seconds of pumping. The turret entry raises armor
			// from 15 to 25.
			Add(ChangeType.Tweak,
				"LAMS", "LAMS nodes now display a warning in their tooltips if the laser has storage for less than 15 seconds of pumping",
				"Turret", "Armor for all turret and spinner blockc increased from 15 to 25");
			// Two AI options. The airplane pitch-toward-waypoint option is the default; the
			// bombing run abort uses both a distance and a timer.
			Add(ChangeType.Tweak,
				"Simple AI", "Airplane maneouvre got an option to pitch towards the waypoint, instead of pitching to reach target altitude ASAP. Smoother and easier to use, this is the default",
				"Simple AI", "Bombing run behavior got an abort distance and abort timer. It'll cancel the run that time after touching the abort distance. This helps to avoid getting stuck with short range weapons");
			// Seven missile pairs. The remote guidance self-destruct triggers on the 2nd missile
			// from a launchpad, or the 5th for quads, and is off by default.
			Add(ChangeType.Tweak,
				"Missiles", "M interceptor base damage from 10000 to 12000",
				"Missiles", "Missile HE explosions now always originate 1m behind the nose",
				"Missiles", "Remote guidance got an option, oldest one self-destructs when its launchpad fired a 2nd one(5th for quads). Default is off",
				"Missiles", "Fixed a bug, remote guided missiles properly",
				"Missiles", "Speed bonus at high altitudes reduced, speeds increased across the board",
				"Missiles", "Missiles with fins can got a small lateral movement to increase hit rates",
				"Missiles", "At high speeds IR seekers aim 1-3m ahead of the target block");
			// Worked numbers: a subconstruct seen at 1000 m by a full construct is seen at 300 m,
			// and chaff cannot bring a 2000 m radar range below 1000 m. The two altitude pairs
			// meet at 50 m, where the signature is 100%.
			Add(ChangeType.Tweak,
				"Detection", "Visible, radar and sonar detection range is reduced to 30% for subconstructs",
				"Detection", "Being close to the ground or sea surface decreases radar detection range. Radar signature changes increases from 75% at 0m to 100% at 50m",
				"Detection", "Being high above the ground increases radar detection range. Radar signature changes increases from 100% at 50m to 135% at 400m",
				"Detection", "Chaff emitters can't reduced radar detection range below 50% of the original");
			// The distance falloff reads as a table: a scrambler keeps 80% strength at 500 m, 67%
			// at 1000 m, 50% at 2000 m and 29% at 5000 m. Strengths from several scramblers are
			// summed.
			Add(ChangeType.Tweak,
				"Sensor scrambler ECM", "Signal jammer replaced with Sensor scrambler ECM",
				"Sensor scrambler ECM", "Sensor scrambler uses power and reduces bearing/range accuracy of enemy sensors",
				"Sensor scrambler ECM", "Sensor scrambler strength falls off with distance: 80/67/50/29% at 500/1000/2000/5000m",
				"Sensor scrambler ECM", "Sensor scramblers stack, their effective strength is summed to determine the accuracy reduction",
				"Sensor scrambler ECM", "Sensor accuracy multiplied by: 10 + (MIN(SCRAMBLERS_POWER_SUM, 20000) / 20000) ^ 0.25. 76% for 100 power, 57% for 1000, 24% for 10000",
				"Sensor scrambler ECM", "Remote guidance missile direct accuracy reduction from jammers removed(they are affected by worse detection)",
				"Sensor scrambler ECM", "Laser designator receiver inaccuracy from smoke halved, max 3.5m for 1000 strength smoke and 7m for 5000");
			// Four bug pairs. The simple laser entry gives 1000 damage with 8 AP as the values now
			// shown in the tooltip.
			Add(ChangeType.Bugs,
				"Remote missiles", "Remote missiles now properly use general purpose processing power again",
				"Simple AI", "[BUGS-1594] Point at and circling AIs now properly pitch/roll to match the target if it's above the craft",
				"Simple laser", "Damage/AP fixed, instead of 400 DPS with 35 AP they have 1000/8 as shown in their tooltip",
				"Short range laser combiner", "Fixed SRLC multiplying damage every time the beam kills a block");
			// The simple weapon calls from here on each hold one weapon's stat changes, written as
			// old value to new value. For example, this cost goes from 10 to 200, a factor of 20.
			Add(ChangeType.Tweak,
				"Simple .50 AA cannon", "Health from 350 to 500",
				"Simple .50 AA cannon", "Armor from 15 to 20",
				"Simple .50 AA cannon", "Damage from 30 to 100",			                
				"Simple .50 AA cannon", "AP from 4 to 10",			                
				"Simple .50 AA cannon", "Inaccuracy from 2.5 to 1°",
				"Simple .50 AA cannon", "Ammo cost from 10 to 15",
				"Simple .50 AA cannon", "Cost from 10 to 200");
			// Health rises almost fourfold, from 650 to 2500, and cost rises from 80 to 1000.
			Add(ChangeType.Tweak,
				"Simple 20mm AA cannon", "Health from 650 to 2500",
				"Simple 20mm AA cannon", "Armor from 15 to 25",
				"Simple 20mm AA cannon", "Damage from 150 to 200",			                
				"Simple 20mm AA cannon", "Magazine reload time from 2.2 to 6s",			                
				"Simple 20mm AA cannon", "Cost from 80 to 1000");
			// Ammo use halves from 50 to 25 while damage rises from 220 to 250.
			Add(ChangeType.Tweak,
				"Simple 30mm assault cannon", "Health from 840 to 800",
				"Simple 30mm assault cannon", "Armor from 10 to 20",
				"Simple 30mm assault cannon", "Damage from 220 to 250",
				"Simple 30mm assault cannon", "Ammo use from 50 to 25",
				"Simple 30mm assault cannon", "Cost from 60 to 100");
			// Ammo use drops to a third, from 30 to 10. Health and cost match the 30 mm cannon
			// above.
			Add(ChangeType.Tweak,
				"Simple 60mm autocannon", "Health from 840 to 800",
				"Simple 60mm autocannon", "Armor from 10 to 20",
				"Simple 60mm autocannon", "Ammo use from 30 to 10",
				"Simple 60mm autocannon", "Cost from 60 to 100");
			// Ammo use doubles from 500 to 1000 while inaccuracy drops from 18° to 7.5°.
			Add(ChangeType.Tweak,
				"Simple Rokkits gun", "Armor from 10 to 15",
				"Simple Rokkits gun", "AP from 20 to 10",
				"Simple Rokkits gun", "Inaccuracy from 18 to 7.5°",
				"Simple Rokkits gun", "Ammo use from 500 to 1000",
				"Simple Rokkits gun", "Cost from 125 to 500");
			// Time between shots rises from 0.8 to 2 s, and magazine reload doubles from 30 to 60
			// s.
			Add(ChangeType.Tweak,
				"Simple 60mm grenade launcher", "Armor from 20 to 25",
				"Simple 60mm grenade launcher", "Max shell length from 0.5 to 0.3m",
				"Simple 60mm grenade launcher", "Inaccuracy modifier reduced to 30% the previous value",
				"Simple 60mm grenade launcher", "Time between shots from 0.8 to 2s",
				"Simple 60mm grenade launcher", "Magazine reload time from 30 to 60s",
				"Simple 60mm grenade launcher", "Inaccuracy down to 30% the previous value",
				"Simple 60mm grenade launcher", "Cost from 100 to 250");
			// The twin, quad and octuple 40 mm calls share the same explosive change, about 157
			// damage with a radius growing from 0.5 to 4.6 m.
			Add(ChangeType.Tweak,
				"Simple 40mm twin AA gun", "Health from 1200 to 3000",
				"Simple 40mm twin AA gun", "Armor from 15 to 30",
				"Simple 40mm twin AA gun", "Damage from 150 to 300",
				"Simple 40mm twin AA gun", "Ammo use from 200 to 80",
				"Simple 40mm twin AA gun", "Explosive damage from 200 to ~157, radius from 0.5 to 4.6m",
				"Simple 40mm twin AA gun", "Magazine reload from 3.5 to 9s",
				"Simple 40mm twin AA gun", "Cost from 125 to 1000",
				"Simple 40mm twin AA gun", "Weight from 150 to 200");
			// Ammo use drops from 400 to 160, keeping the quad at twice the twin's 80.
			Add(ChangeType.Tweak,
				"Simple 40mm quad AA gun", "Health from 1500 to 3500",
				"Simple 40mm quad AA gun", "Armor from 15 to 30",
				"Simple 40mm quad AA gun", "Damage from 150 to 300",
				"Simple 40mm quad AA gun", "Ammo use from 400 to 160",
				"Simple 40mm quad AA gun", "Explosive damage from 200 to ~157, radius from 0.5 to 4.6m",
				"Simple 40mm quad AA gun", "Magazine reload from 3.2 to 13s",
				"Simple 40mm quad AA gun", "Cost from 275 to 1500",
				"Simple 40mm quad AA gun", "Weight from 200 to 300");
			// Magazine capacity drops from 1120 to 200, and reload time per shot rises from 0.225
			// to 0.4.
			Add(ChangeType.Tweak,
				"Simple 40mm octuple AA gun", "Health from 1700 to 3500",
				"Simple 40mm octuple AA gun", "Armor from 15 to 25",
				"Simple 40mm octuple AA gun", "Damage from 150 to 300",
				"Simple 40mm octuple AA gun", "Reload time from 0.225 to 0.4",
				"Simple 40mm octuple AA gun", "Ammo use from 1500 to 1000",
				"Simple 40mm octuple AA gun", "Explosive damage from 200 to ~157, radius from 0.5 to 4.6m",
				"Simple 40mm octuple AA gun", "Magazine reload from 12 to 30s",
				"Simple 40mm octuple AA gun", "Magazine capacity from 1120 to 200",
				"Simple 40mm octuple AA gun", "Cost from 575 to 4000",
				"Simple 40mm octuple AA gun", "Weight from 260 to 350");
			// Worked example for the fire rate entry: if the last shell took 10 s to reload, the
			// gun now waits 1.5 s.
			Add(ChangeType.Tweak,
				"Simple 3.7 gun", "Health from 1700 to 3000",
				"Simple 3.7 gun", "Armor from 15 to 25",
				"Simple 3.7 gun", "1.5x damage multiplier removed", 
				"Simple 3.7 gun", "Fixed firerate changed, uses 15% of the last shell's reload time instead",
				"Simple 3.7 gun", "Cost from 150 to 2000");
			// Same damage and fire rate entries as the unshielded 3.7 gun, with higher health,
			// armor, cost and weight.
			Add(ChangeType.Tweak,
				"Simple 3.7 gun with shield", "Health from 1600 to 3500",
				"Simple 3.7 gun with shield", "Armor from 15 to 30",
				"Simple 3.7 gun with shield", "1.5x damage multiplier removed", 
				"Simple 3.7 gun with shield", "Fixed firerate changed, uses 15% of the last shell's reload time instead",
				"Simple 3.7 gun with shield", "Cost from 175 to 2500",
				"Simple 3.7 gun with shield", "Weight from 220 to 300");
			// At 20% of the last shell's reload time, a 10 s shell reload gives 2 s between shots.
			Add(ChangeType.Tweak,
				"Simple 130mm casemate", "Health from 2500 to 4500",
				"Simple 130mm casemate", "Armor from 20 to 30",
				"Simple 130mm casemate", "2x damage multiplier removed", 
				"Simple 130mm casemate", "Fixed firerate changed, uses 20% of the last shell's reload time instead",
				"Simple 130mm casemate", "Cost from 275 to 2500");
			// At 30%, the same 10 s shell reload gives 3 s between shots.
			Add(ChangeType.Tweak,
				"Simple 150mm casemate", "Health from 3500 to 6000",
				"Simple 150mm casemate", "Armor from 20 to 30",
				"Simple 150mm casemate", "2x damage multiplier removed", 
				"Simple 150mm casemate", "Fixed firerate changed, uses 30% of the last shell's reload time instead",
				"Simple 150mm casemate", "Cost from 350 to 3500");
			// Ammo use halves from 10 to 5 and cost rises from 30 to 100.
			Add(ChangeType.Tweak,
				"Simple 16 pdr cannon", "Ammo use from 10 to 5",
				"Simple 16 pdr cannon", "Cost from 30 to 100");
			Add(ChangeType.Tweak,
				"Simple 32 pdr cannon", "Inaccuracy from 2° to 1°",
				"Simple 32 pdr cannon", "Ammo use from 30 to 15", 
				"Simple 32 pdr cannon", "Inaccuracy from 0.2° to 0.1°",
				"Simple 32 pdr cannon", "Cost from 100 to 150");
			// Six pairs covering ammo, elevation limits, azimuth range and cost. Elevation now
			// spans −10° to 20°.
			Add(ChangeType.Tweak,
				"Simple 64 pdr cannon", "Ammo use from 75 to 30",
				"Simple 64 pdr cannon", "Maximum elevation from 15 to 20°", 
				"Simple 64 pdr cannon", "MAzimuth range from 11 to 15°", 
				"Simple 64 pdr cannon", "Minimum elevation from 0 to -10°", 
				"Simple 64 pdr cannon", "Ammo use from 75 to 30",
				"Simple 64 pdr cannon", "Cost from 60 to 250");
			// Two pairs: a small health rise and a cost rise for the simple laser.
			Add(ChangeType.Tweak,
				"Simple laser", "Health from 1120 to 1200",
				"Simple laser", "Cost from 100 to 150");
		}

		/// <summary>
		/// Two Add calls, bugs first and then tweaks.
		/// </summary>
		public override void Yellow() 
		{
			// Three bug pairs covering breadboard components and custom battle settings.
			Add(ChangeType.Bugs,
				"Breadboard", "[BUGS-1595] Fixed being to remove inputs from the PID component",
				"Breadboard", "[BUGS-1554] Fixed errors caused by removing the input of a printer component. Also added the button to add the an input after deleting it.",
				"Custom battles", "[BUGS-1543] The settings in the 'Environment' tab of the options menu now also apply to custom battle. Making the avatar immortal now also applies to custom battles.");
			// Four CRAM tweak pairs on arc choice, guidance, shell lifetime and a configurable
			// maximum muzzle velocity.
			Add(ChangeType.Tweak,
				"CRAM", "CRAM cannons set to 'prefer high' or 'prefer low' if the actual arc used to aim is the high one",
				"CRAM", "CRAM shell guidance for high arcs now also compensates for weapon inaccuracy",
				"CRAM", "CRAM shell lifetime is now increased if the flight time of the shell is expected to be very long",
				"CRAM", "Added a configurable maximum muzzle velocity to CRAM cannons");
		}
	}
}
