/*
 * Supplies the contents of one release's change log to the Adder base type. Version and
 * ReleaseDate return fixed values that are built fresh on every get. The four overrides Magenta,
 * Green, Pink and Cyan each hand one or more batches, a ChangeType plus a string array, to
 * base.Add. Every array here is a flat sequence read in pairs: a category label, then its
 * description. So each array has an even length, and labels repeat rather than being grouped. The
 * class declares no fields, so any collecting or ordering of these batches happens in Adder.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Only overrides members of Adder and adds nothing of its own; with no fields and no
	/// constructor, an instance carries no state beyond what the base type holds.
	/// </summary>
	public class v2p5p0 : Adder
	{
		/// <summary>
		/// Builds a new V from three integers on every read, so each caller gets a fresh object
		/// rather than a shared one; the three numbers match those in the class name.
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 5, 0);
			}
		}

		/// <summary>
		/// Constructs the DateTime anew on each get; having no time part, it is midnight with
		/// DateTimeKind.Unspecified, which matters if it is ever compared with UTC or local
		/// timestamps.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2019, 9, 30);
			}
		}

		/// <summary>
		/// Makes a single base.Add call with one Improved label/description pair, the smallest of
		/// the four overrides in this class.
		/// </summary>
		public override void Magenta()
		{
			base.Add(ChangeType.Improved, new string[]
			{
				"Blocks",
				"Added in a smaller 1x1x1 variant of the Custom Jet Engine",
			});
		}
		/// <summary>
		/// Makes two base.Add calls, Bugfix first and then Feature; labels such as Simple weapons,
		/// Shells and Flags occur more than once because each description carries its own label
		/// instead of being nested under a shared one.
		/// </summary>
		public override void Green()
		{
			// These twenty strings form ten label/description pairs; inserting or deleting a
			// single string would shift every later entry, so labels and descriptions would swap
			// places for the rest of the array.
			base.Add(ChangeType.Bugfix, new string[]
			{
				"Flags",
				"Flags are now moving using wind, vehicle and SubConstruct velocity, and they also are oriented correctly [REQ-34]",
				"Simple weapons",
				"The assault cannon is now displaying the build arrow [BUGS-1361]",
				"Simple weapons",
				"The name of the ammo controllers is now displayed in the list of controllers attached to a simple weapon [BUGS-1360]",
				"Loading",
				"Loading a blueprint with the avatar in the chair is now working again [BUGS-1423]",
				"Weapons",
				"PAC charge time is now saved/loaded properly [BUGS-1417]",
				"Spinblocks",
				"Spinblocks mode not locked properly [BUGS-1390]",
				"Engines",
				"Exhausts are now detected correctly even when the CPU is under heavy load [BUGS-1389]",
				"Shells",
				"When the limit number of shells is reached, the oldest ones will be removed instead of the newest ones [BUGS-1382]",
				"Shells",
				"Fragments shouldn't go through armor as often as before when the target is moving fast [BUGS-1172]",
				"Flags",
				"Flags are now updated immediately when changed [BUGS-1344]",
			});
			// A one-pair Feature batch, passed separately from the Bugfix batch above because each
			// base.Add call takes exactly one ChangeType.
			base.Add(ChangeType.Feature, new string[]
			{
				"Colors",
				"Up to 4 fleet colors can now be saved, named and/or protected (*** WARNING ***, it will not swap the colors anymore, it will either load or save) [REQ-646]"
			});
		}
		/// <summary>
		/// Sends four batches in turn, Feature, Improved, Removed and Bugfix, each as its own
		/// base.Add call with its own array.
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.Feature, new string[]
			{
				"Game",
				"Game configuration panel of options menu now has an alternative (2019) Neter physics setting that we are experimenting with.",
				"Custom Jets",
				"The way that custom jet additional pieces connect has been changed. You now need to manually orientate the pieces like you would any other piece in the game. This will require some rework to designs using custom jets- very sorry about that."
			});
			// Fourteen pairs, most labelled SFX; the labels are not sorted, so the UI, Designer,
			// Editor and Game pairs sit between SFX entries, and the array keeps them in the order
			// written.
			base.Add(ChangeType.Improved, new string[]
			{
				"SFX",
				"Added missile launch sounds",
				"SFX",
				"Added missile reload sounds",
				"SFX",
				"Tidied up the missile burn sound",
				"SFX",
				"Fixed the sound manager so that fast firing cannons do not become inaudible",
				"SFX",
				"Replaced the simple laser sound",
				"SFX",
				"Updated jet SFX",
				"SFX",
				"Added a sound when rambot jumps",
				"SFX",
				"Added the #hashtag system for sounds",
				"UI",
				"Added a button to the UI displaying how to get into the avatar inventory screen",
				"SFX",
				"Added alert noises for missile detection, torpedo detection (with active sonar), shell detection, radar ping detection and sonar ping detection",
				"Designer",
				"God mode for vehicles is now toggleable in the 'C' menu in designer- allowing easier testing of a craft or weapons without being blown up",
				"Editor",
				"Right click with the river tool now removes a neighbour-merge on one specific side- allowing you to make better rivers and mountain ranges using the river tool",
				"Editor",
				"[FTD-118] ability to add custom scripts to all instances added",
				"Game",
				"Added sliders in the game config for adjusting APS speed, missile speed and CRAM speed"
			});
			// Four Removed pairs; the first description is one long string, but it still counts as
			// a single entry, which keeps the label/description alignment intact.
			base.Add(ChangeType.Removed, new string[]
			{
				"Controls",
				"I have removed the building control variant where G locks and unlocks the build marker orientation (when unlocked it automatically followed camera placement orientation) and tab would flip the build marker upside down when unlocked. This is a hang over from the initial style implemented 6 years ago where blocks were all 1x1x1 and their orientation was not that important. You can still tap G to orient the block in the direction of the camera, so you are not forced to use the rotation widget (tab).",
				"Controls",
				"Changing the controller mode of a vehicle controller can now only be done by looking at the controller and pressing Q.",
				"Missions",
				"Story missions have been removed whilst we work on fixing them up",
				"Planets",
				"Dangerous waters has now been entirely removed from FtD"
			});
			// Eight Bugfix pairs in which the AI label appears three times and Blocks twice;
			// repeated labels stay separate entries and are not merged here.
			base.Add(ChangeType.Bugfix, new string[]
			{
				"Multiplayer",
				"[BUGS-1418] fix for saving vehicles in multiplayer obelisk assault map",
				"Blocks",
				"Fixed a bug with ailerons and universal control surfaces when placed on spinners / turrets",
				"AI",
				"[BUGS-1425] Fixed an issue with the point at behaviour and the ship/tank manoeuvre combination where the vehicle would never 'idle' because it never met it's point at combat altitude.",
				"Avatar",
				"Fixed a bug where you can be left with two avatars if you restart designer whilst drop pod is falling",
				"Editor",
				"Fixed a number of bugs with the map editor height map editing screen",
				"AI",
				"AICirclingTankCard, AICirclingShipCard, AICirclingPlaneCard,AICirclingHoverCard have been adjusted so that the IDs of the routines they make are actually unique. This change will cause some small issues for cards that have been placed so far (duplicate behaviours and maneouvres) but will fix other issues in the long term.",
				"Blocks",
				"[BUGS-791] Rudders now respond again to custom controls.",
				"AI",
				"[BUGS-1476] default pitch angle for altitude control is now 15 degrees in the AI plane cards"
			});
		}
		/// <summary>
		/// Carries the bulk of this release in twenty-one base.Add calls: twenty pass
		/// ChangeType.Feature, one per topic label, and one passes Improved near the end. Because
		/// Feature is passed again and again, this method never merges batches itself; each call
		/// supplies only its own array.
		/// </summary>
		public override void Cyan()
		{
			// Numbers inside these descriptions are plain text, and nothing in this class parses
			// or checks them, so editing a value here changes only the wording that is handed to
			// base.Add.
			base.Add(ChangeType.Feature, new string[]
			{
				"Lasers",
				"Lasers cavities now spawn with up to 30 seconds worth of pump energy",
				"Lasers",
				"LAMS node cost down from 200 to 100",
				"Lasers",
				"Laser cavity energy back from 100/400/4000 to 150/600/6000",
				"Lasers",
				"Laser shields are now the equivalent of 100 smoke strength/shield strength, instead of 175. Final AP at STR 10 from ~24.9% to 30%"
			});
			// Eleven missile pairs. Read together, damage is halved and HP is cut by 25%, so a
			// warhead described as dealing 400 would deal 200, and a missile with 100 HP would
			// have 75.
			base.Add(ChangeType.Feature, new string[]
			{
				"Missiles",
				"Missile damage cut to 1/2 the previous value",
				"Missiles",
				"Missile HP reduced by 25%",
				"Missiles",
				"Missile body/thumper HP modifier back from 150% to 200%",
				"Missiles",
				"Missile thump damage up by 25%",
				"Missiles",
				"CIWS damage multiplier up from 8 to 10",
				"Missiles",
				"L missile 50% HP bonus removed",
				"Missiles",
				"Signal jammer maximum error added to remote guidance reduced from 15m to 10m",
				"Missiles",
				"Prelock thrust now can't reduce thrust below 50% of the minimum setting for the propulsion component",
				"Missiles",
				"Shaped charge head added, same drag as thumper. It fully uses the HE warheads directly behind it",
				"Missiles",
				"Thrust-based detection range doubled",
				"Missiles",
				"Missile frags now use the frag count method described in the APS payload frag section"
			});
			// Linear stacking, as the text states it, means two identical HE warheads give twice
			// the damage of one; the smoke amount at 500mm goes from 600 to 1000, a factor of
			// about 1.67.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload",
				"Multiple HE/EMP/flak warheads give a linear damage increase (also goes for HE behind HEAT/HESH)",
				"APS payload",
				"Smoke warhead smoke amount at 500mm up from 600 to 1000, has linear stacking"
			});
			// Kinetic damage that scales linearly with shell length means, by the text, that a
			// shell twice as long deals twice the kinetic damage, at the listed cost in AP, speed,
			// ammo and reload.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload kinetic",
				"Velocities of shells with the same modules now match at different sizes(no more penalty for small ones)",
				"APS payload kinetic",
				"Kinetic damage down to ~1/4",
				"APS payload kinetic",
				"Kinetic AP up to 1.5-3 times the previous values",
				"APS payload kinetic",
				"Kinetic damage scales linearly with shell length. More bodies with same propellant and rail draw = higher kinetic damage but less AP, lower speed, higher ammo cost and higher reloadtime",
				"APS payload kinetic",
				"Hollow point AP now scales with speed/shell AP modifier"
			});
			// Worked through the stated transform: 150/3000 = 0.05, 0.05^0.8 ≈ 0.091, and times
			// 3000 ≈ 273, which matches the quoted missile figure. A value of 3000 maps to itself
			// and 30000 to about 18900, so values below 3000 rise and values above it fall. One
			// source line holds both a description and the next label, but they remain separate
			// array entries.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload HE",
				"APS and missile HE damage goes through a transform function: FINAL_HE_DAMAGE = 3000*((BASE_HE_DAMAGE/3000)^0.8)",
				"APS payload HE",
				"The transform function means smaller explosions get mostly compensated for lower radius, large ones are less extreme(1 S missile warhead goes from 150 to 273 HE damage)",
				"APS payload HE",
				"Radius is determined based on the transformed values",
				"APS payload HE",
				"Firepower is determined based on the pre-transform values",
				"APS payload HE",
				"Explosive radius has the same scaling as missiles, DAMAGE^0.3 (slightly higher for low cal, lower for high cal). Missiles down from 0.34 to 0.3", "APS payload HE",
				"Flak radius is now 3x the radius of a HE explosion with the same damage"
			});
			// Per the stated rules, a total frag damage of 10000 gives 10000^0.25 = 10 fragments
			// of 1000 each, and 625 gives 5 fragments of 125. The cone modifier (2.5 + ANGLE^0.5)
			// / 16 is about 0.995 at 180°, 0.64 at 60° and 0.40 at 15°.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload frag",
				"Frag adjusted to match the missile HE-frag damage ratio",
				"APS payload frag",
				"Frag damage changed to have the same scaling as everything else (total frag damage is proportional to MODULE_VOLUME^0.6)",
				"APS payload frag",
				"APS shells and missiles now merge their frag warheads to get a summed nominal frag damage (so they work the same as HE/EMP/flak)",
				"APS payload frag",
				"Frag counts are a function of this total frag damage. FRAG_COUNT = TOTAL_DAMAGE^0.25, rounded down to the nearest integer",
				"APS payload frag",
				"Frag damage is TOTAL_DAMAGE / FRAG_COUNT",
				"APS payload frag",
				"Frag spawn position rules are the same as HE for both missiles/APS",
				"APS payload frag",
				"Frag cone angle and offset angle is the average of warheads",
				"APS payload frag",
				"Frag default cone angle back to 60°",
				"APS payload frag",
				"Frag cone angle damage modifier changed to (2.5+ANGLE^0.5) / 16, reference moved to 180° for easier calculations. This means 15-90° cone angles are buffed a lot"
			});
			// The HESH divisor is the larger of SQRT(BLOCK_SUM_ARMOR) and 3: a summed armor of 4
			// gives 2, so 3 is used instead, while a sum of 25 gives 5. The 80/20 split between
			// special charge and plain HE is the same one stated for HEAT in the next batch.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload HESH",
				"HESH now spalls in a single line perpendicular to the surface hit",
				"APS payload HESH",
				"HESH now spalls on hitting a non-structural block, like HEAT",
				"APS payload HESH",
				"HESH heads now give 80% of a full warhead's worth of special charge, and 20% plain HE",
				"APS payload HESH",
				"HESH base metric is now a raw frag damage, 80% of a frag warhead with 60°",
				"APS payload HESH",
				"HESH base metric is divided by SQRT(BLOCK_SUM_ARMOR) or 3, whichever is greater. BLOCK_SUM_ARMOR is the armor value of all blocks the spalling touches",
				"APS payload HESH",
				"Final spalling damage is total damage/armor metric. Frag count and damage is determined by the rules described for frags based on that damage",
				"APS payload HESH",
				"HESH angle stays 60°"
			});
			// HEAT keeps a 30° angle where HESH keeps 60°, and both take their frag counts from
			// the frag pairs above, so these three batches refer to one another.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS payload HEAT",
				"HEAT heads now give 80% of a full warhead's worth of special charge, and 20% plain HE",
				"APS payload HEAT",
				"HEAT pen metric is now linear with pen factor(range tightened)",
				"APS payload HEAT",
				"HEAT damage is now in an SQRT relation with pen factor(range tightened)",
				"APS payload HEAT",
				"A full heat warhead has 20-28% the base damage of 30° frag warheads at min-max pen metric",
				"APS payload HEAT",
				"HEAT frag counts and damage are determined by the rules described in the APS payload frag section",
				"APS payload HEAT",
				"HEAT angle stays 30°"
			});
			// By the stated formulas, clips facing one direction give 2 / (1 + 1) = 1 and three
			// directions give 0.5. A shell of length 2 plus casings totalling 2 counts as 2 + 1 =
			// 3, so its reload multiplier is 2 + 3 = 5. The last pair carries the APS payload
			// label inside this loading batch.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS loading",
				"Autoloader clip modifier is now: 2 / (1 + UNIQUE_CLIP_DIRECTIONS)",
				"APS loading",
				"Autoloader clips don't have to have shells to provide the loading speed bonus",
				"APS loading",
				"Autoloader complexity modifier removed",
				"APS loading",
				"Autoloader length modifier removed",
				"APS loading",
				"Casings only cost half as much ammo as other full-length parts",
				"APS loading",
				"Casings only count at half length for intake and loader reload times",
				"APS loading",
				"Intakes attached directly to the firing piece take twice as much time to reload",
				"APS loading",
				"Loader and intake times ~doubled",
				"APS loading",
				"Reload time multiplier at a given diameter: 2 + SHELL_LENGTH, where casings only count as half length",
				"APS payload",
				"Smaller shells have an additional VOLUME^0.15 firerate penalty, to account for lower gauge/barrel overhead. They are still slightly stronger in smaller guns"
			});
			// With the stated cooldown, six barrels multiply it by 1 + 0.2 * 5 = 2, so six shots
			// per doubled cooldown give the quoted 3x speed. Two barrels give 1.2, and 2 / 1.2 ≈
			// 1.67x.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS cooling",
				"Barrels have enough base cooling to sustain ~2 intakes with 5 gunpowder casing shells each",
				"APS cooling",
				"Additional barrels increase base cooling time. COOLDOWN = BASE_COOLDOWN * (1 + 0.2 * (BARREL_COUNT - 1)), so 6 barrels give only 3x total speed",
				"APS cooling",
				"Gauge coolers give a 50% additive bonus to cooling rate(each one can support 1 intake)",
				"APS cooling",
				"Cooler bonus % is reduced with multiple barrels, total increase is the same as with 1 barrel",
				"APS cooling",
				"Cooler bonus % is reduced with higher calibers, to match their lower intake-loader ratios",
				"APS cooling",
				"Bore evacuators give a 15% additive bonus",
				"APS cooling",
				"Overclock setting removed"
			});
			// The stated barrel-length requirement, SHELL_LENGTH ^ 0.75 * 4, gives 4 for a shell
			// length of 1 and about 6.7 for a length of 2, with casings left out of the length.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS accuracy",
				"Barrel length requirement now ignores casings, to reach 0.3 inaccuracy: SHELL_LENGTH ^ 0.75 * 4",
				"APS accuracy",
				"Inaccuracy is: 0.3° * (BARREL_LENGTH / LENGTH_FOR_0.3)^0.4. Roughly doubled base accuracy, and barrels lengths matter less",
				"APS accuracy",
				"Additional barrels increase inaccuracy by 20/25/30/35/40%",
				"APS accuracy",
				"Rails triple the shell's accuracy at the maximum possible draw(without casings). Scaling is linear, small charges are much weaker than before",
				"APS accuracy",
				"Tracer's maximum accuracy bonus is 50%",
				"APS accuracy",
				"Stabilizer fin now uses the same component modifier system as other parts, 0.2 inaccuracy multiplier/0.95 speed multiplier"
			});
			// The stated scale ties recoil, kinetic energy and rail draw together at 1:1, so a
			// 500mm gunpowder casing's 2000 recoil equals 2000 rail draw; the railgun batch below
			// repeats the same 2000 figure.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS recoil",
				"A 500mm gunpowder casing is 2000 recoil. 1 recoil = 1 kinetic energy = 1 rail draw.",
				"APS recoil",
				"Barrels give enough recoil reduction capacity to fire a 5 GP shell at their caliber",
				"APS recoil",
				"Barrels recharge enough recoil reduction to sustain ~2 intakes with 4 GP shells at 0 recoil",
				"APS recoil",
				"Shots with recoil over 0 have increased inaccuracy. The penalty is 2x base inaccuracy with completely unmitigated 5 GP shells",
				"APS recoil",
				"Recoil absorbers give 800 capacity and 120 recharge/sec for each meter of length",
				"APS recoil",
				"Recoil force of a 5 propellant shell reduced to ~55% (won't push things around as hard)",
				"APS recoil",
				"Absorbed recoil doesn't increase inaccuracy and only pushes the vehicle with 25% the force"
			});
			// By the stated speed relation, SQRT(KINETIC_ENERGY) / SHELL_MODULE_LENGTH, 2000
			// energy on a shell of length 1 gives about 44.7 before the further modifiers, and
			// four times the energy doubles that figure.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS railguns",
				"Gunpowder and rails use a kinetic energy system: a single 500mm gunpowder module gives 2000 kinetic energy, 1 rail charge gives 1",
				"APS railguns",
				"Shell speed is roughly SQRT(KINETIC_ENERGY) / SHELL_MODULE_LENGTH, before volume scaling and shell speed modifier from different parts",
				"APS railguns",
				"Every shell has a maximum energy it can take from rails without being destroyed(scales with module count). At max draw shells reach ~1000-1500 m/s without rail casings",
				"APS railguns",
				"Rail casings increase the maximum usable rail energy without adding mass to the shell",
				"APS railguns",
				"Maximum rail draw is now a fixed number, instead of total battery energy %. Final rail draw is the minimum of this value and the shell's maximum possible energy",
				"APS railguns",
				"Barrel magnets now provide 5000 maximum rail capacity",
				"APS railguns",
				"Rail charger energy/s up from 100 to 200",
				"APS railguns",
				"Rail charger overclock setting removed"
			});
			// Since, per the text, a projectile rolls one penetration value and uses it for every
			// shield, two shields of equal strength hit at the same angle give no extra chance of
			// stopping it.
			base.Add(ChangeType.Feature, new string[]
			{
				"Shields",
				"Shield reflection chance now does not depend on projectile speed",
				"Shields",
				"Base reflection chance between 0-90° impact angle is 20-40% for STR 10, 5-10% for STR 1",
				"Shields",
				"Shield stacking limitations removed",
				"Shields",
				"Projectiles roll a shield penetration value on being fired and use that for all shields(stacking only matters for different angles/strengths)",
				"Shields",
				"Disrupt shield mode removed",
				"Shields",
				"Shield projector cost down from 300 to 200"
			});
			// The text says disruptor debuffs are tracked apart from the shield's own strength,
			// which is why the stated strength cut leaves the shield's power cost unchanged.
			base.Add(ChangeType.Feature, new string[]
			{
				"Shield disruptors",
				"Disruptor-tipped shells now pass through all shields, and cut their strength to X% of current value(debuffed strength is tracked separately, doesn't reduce power cost)",
				"Shield disruptors",
				"Disruptor effect strength depends on the EMP payload of the shell",
				"Shield disruptors",
				"Disruptor head reduces all payloads in the shell to 50%",
				"Shield disruptors",
				"Disruptor head now has the standard fast head component speed modifier, and counts as an EMP warhead",
				"Shield disruptors",
				"Shields hit by disruptors regain their strength over time. The higher the power cost of the shield, the faster it stabilizes"
			});
			// Per-size costs are listed in the order 1/2/3/4/6/8 meters, so a 4-meter autoloader
			// costs 300 and an 8-meter clip costs 240.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS cost",
				"Autoloader costs up from 20/volume to 200/250/275/300/350/400 for 1/2/3/4/6/8 meter ones",
				"APS cost",
				"Clip costs up from 5/volume to 120/150/165/180/210/240 for 1/2/3/4/6/8 meter ones",
				"APS cost",
				"Beltfed loader cost up from 35 to 400",
				"APS cost",
				"Ammo input feeder cost up from 15 to 50",
				"APS cost",
				"Gauge increase cost up from 15 to 20",
				"APS cost",
				"Gauge splitter cost up from 15 to 50",
				"APS cost",
				"Gauge cooler cost up from 20 to 50",
				"APS cost",
				"Railgun magnet attachment fixture cost up from 15 to 50",
				"APS cost",
				"Railgun barrel magnet cost up from 15 to 300",
				"APS cost",
				"Rail charger cost up from 15 to 400",
				"APS cost",
				"Hydraulic recoil absorber cost up from 10 to 80 material/meter",
				"APS cost",
				"Firing piece cost up from 30 to 100",
				"APS cost",
				"Heavy barrel weight down to 50%"
			});
			// Connection changes only; the last pair moves the barrel magnet from 350 health and
			// 10 armor to 300 and 15, trading health for armor.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS blocks",
				"Railgun chargers can now connect to each other (back-front)",
				"APS blocks",
				"The back of a firing piece can now connect to autoloaders",
				"APS blocks",
				"The sides of gauge increase splitters can now connect to autoloaders",
				"APS blocks",
				"Gauge splitters are now coolers, and accept the same connections",
				"APS blocks",
				"6 way connectors now connect to recoil absorbers",
				"APS blocks",
				"Railgun barrel magnet changed from 350 health and 10 armor to 300/15"
			});
			// Under the stated module rules, a 2-length module at 1.0 and a 1-length module at 0.4
			// average to (2 + 0.4) / 3 = 0.8. Behind a head with a base of 2, that gives a final
			// modifier of 2 * 0.8 = 1.6.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS modules",
				"The module in the first slot determines the base AP/kinetic damage/speed/HP/accuracy modifiers of the shell",
				"APS modules",
				"Modules behind the first slot average their modifiers, weighted by their length",
				"APS modules",
				"Final modifiers are HEAD_BASE * MODULE_AVERAGE",
				"APS modules",
				"AP cap renamed to heavy head, slower and has less AP but does more kinetic damage",
				"APS modules",
				"Composite head is faster with higher AP and has a higher KINETIC * AP value than heavy head. Downside is its kinetic damage is lower, prone to AP overkill",
				"APS modules",
				"Sabot head is even higher AP than composite",
				"APS modules",
				"HP increased to ~5 times the previous values",
				"APS modules",
				"Fuse lengths are now capped at 100mm",
				"APS modules",
				"Ammo costs of short parts are now proportionally lower",
				"APS modules",
				"Propellant density is now propellant amount, proportionally reduces ammo cost and length of the component",
				"APS modules",
				"Base bleeder has all around standard modifiers with 100mm max length, increases final speed modifier by 10% and inaccuracy modifier by 25%"
			});
			// The merged clip explosion's radius follows FINAL_DAMAGE^0.3, so 1000 damage gives a
			// radius of about 7.9.
			base.Add(ChangeType.Feature, new string[]
			{
				"APS misc",
				"Pendepth fuse time after first surface slider now has 3 decimals",
				"APS misc",
				"Pendepth fuse defaults are 5m depth, 0.01s time after first surface",
				"APS misc",
				"APS clip explosions are now merging their HE, flak and powder damage into a single explosion, radius is FINAL_DAMAGE^0.3",
				"APS misc",
				"APS clip explosion uses HE at 1/4 strength, flak/EMP at 1/2 strength, frag at 35% strength",
				"APS misc",
				"APS clip explosions of lower calibers are slightly weaker than higher calibers with the same amount of clips(clip volume, not count)",
				"APS misc",
				"APS autoloaders and clips now display how much explosive/emp/frag damage they do if destroyed"
			});
			// The only Improved batch in Cyan; the laser firepower unit keeps DPS times AP
			// constant at 20000, so 100 DPS would correspond to 200 AP.
			base.Add(ChangeType.Improved, new string[]
			{
				"Vehicle UI",
				"CRAMs got tooltips showing damage and shell power/firepower(at the highest rate of fire the cannon is capable of)",
				"Vehicle UI",
				"Laser combiners have a tooltip showing the estimated firepower of the multipurpose laser they are attached to. 1 laser firepower is 400 DPS at 50 AP (or 200 DPS at 100, ...)",
				"Vehicle UI",
				"All craft show a firepower breakdown in their V menu, below volume stats. It only counts APS, missiles, CRAMs and lasers for now.",
				"Vehicle UI",
				"All craft show am armor rating in their V menu, showing how much materials they have in armor (both absolute/percentage costs)",
				"Vehicle UI",
				"Structural blocks, applique and surge protectors count as armor for the armor rating"
			});
			// The closing Feature batch mixes two labels, Misc costs and Misc AI, in one call; the
			// stone cost going from 2 to 3 materials per cubic meter is a 50% rise.
			base.Add(ChangeType.Feature, new string[]
			{
				"Misc costs",
				"Stone cost up from 2 to 3 materials for each cubic meter",
				"Misc AI",
				"The option to target AI mainframes and ammo was removed from the aimpoint selection card"
			});
		}
	}
}
